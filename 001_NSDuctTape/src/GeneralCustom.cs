/*
 * Lets the player pick which solid fills one part of one zenmaroid in a deck, with a full-body
 * preview and a before/after part comparison. Start reads the deck, position and part from
 * StateParams once server data has arrived, builds the child objects, works out the remaining cost
 * budget and fills the SolidList with the player's solids. List clicks and the unmount button both
 * go through SolidChoiced, which checks the choice before updating the preview, the After panel,
 * choiced and the cursor. Submit posts the last accepted choice as a DeckEdit and leaves the room.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GeneralCustom : GeneralRoom
{
	public GameObject ListPrefab;
	public GameObject CostPrefab;
	public GameObject ZenmaroidPrefab;
	public GameObject PartPrefab;
	PlayerStatus status;
	PlayerDecks decks;
	ZenmaroidPart targetPart;
	FuzzyValue beforeUsed;
	FuzzyValue choiced;
	/// <summary>
	/// Largest retention_cost a new solid may have without the deck going over its maximum,
	/// computed once in Start.
	/// </summary>
	int acceptableCost;
	/// <summary>
	/// False only for the leader, position 0, of the active deck; that part cannot be left empty.
	/// </summary>
	bool scrappable;
	Transform cursorTransform;
	bool switchIndex;
	/// <summary>
	/// Chooses which left-hand view is visible, the full-body Visual or the Spec comparison, by
	/// swapping their alphas and relabelling the switch button. It looks up objects made by
	/// BuildChilds, so it must not be set before that runs.
	/// </summary>
	bool SwitchIndex {
		get { return switchIndex; }
		set {
			switchIndex = value;
			transform.Find("LeftContainer/Visual").GetComponent<UIRect>().alpha = switchIndex ? 0f : 1f;
			transform.Find("LeftContainer/Spec").GetComponent<UIRect>().alpha = switchIndex ? 1f : 0f;
			transform.Find("BottomContainer/SwitchButton/Label").GetComponent<UILabel>().text = switchIndex ? "全身図表示" : "パーツ比較";
		}
	}
	IEnumerator Start()
	{
		status = new PlayerStatus();
		decks = new PlayerDecks();
		var solids = new PlayerSolids();
		yield return StartCoroutine(ServerData.WaitForDownloads());
		// Example: if the active deck is 2, deck 2 at position 0 makes this false, while deck 2 at
		// position 1 or deck 3 at position 0 makes it true.
		scrappable = !( (int)StateParams["deck"] == (int)status["active_deck"] && (int)StateParams["position"] == 0);
		targetPart = (ZenmaroidPart)(int)StateParams["part"].Value;
		var zenmaroid = decks.GetZenmaroid(StateParams["deck"], StateParams["position"]);
		beforeUsed = zenmaroid[targetPart.ToString().ToLower()];
		choiced = beforeUsed;
		// The Finds below for DeckCost, SolidList and the Visual and Spec panels rely on the
		// objects created here, so this call has to come first.
		BuildChilds();
		var cost = transform.Find("BottomContainer/DeckCost").GetComponent<CostDisplayer>();
		cost.Cost = decks.GetCost(StateParams["deck"], -1);
		// Waits on the cost displayer before Max is read. Example: Max 100, a deck cost of 80 from
		// GetCost with position -1, and a current part costing 15 give acceptableCost 35: a solid
		// with retention 35 fits, one with 36 does not.
		yield return StartCoroutine((IEnumerator)cost);
		acceptableCost = cost.Max - cost.Cost + beforeUsed["retention_cost"];
		var list = transform.Find("RightContainer/SolidList").GetComponent<SolidList>();
		list.FilterBind = targetPart.ToString().ToLower();
		list.AssignJudgeDeck = StateParams["deck"];
		list.LeaderObject = transform.Find("RightContainer/Unmount").gameObject;
		list.Initialize(solids.Data);
		SwitchIndex = true;

		// In the "Start" tutorial step long-tap detail is turned off, and after the delay of 2
		// passed to DelayedCaller the list is sorted by attack and the tutorial cursor points at
		// the second list entry.
		if( (string)status["tutorial_step"] == "Start" ){
			transform.Find("RightContainer/SolidList").GetComponent<SolidList>().LongTapDetail = false;
			DelayedCaller.CallDelayed(this, ()=>{
				transform.Find("RightContainer/SolidList").GetComponent<SolidList>().SortSwitch.Switch("attack", false );
				var lst = transform.Find("RightContainer/SolidList/ScrollView/ContentFrame/Karyons");
				GeneralTop.Tutorial.ShowCursor( lst.GetChild(1).gameObject , 0,0, 3f, 3);
			}, 2);
		}
	}
	void BuildChilds()
	{
		// Zenmaroid
		var visual = (GameObject)Instantiate(ZenmaroidPrefab);
		visual.transform.name = "Visual";
		visual.SetParentEx(transform.Find("LeftContainer").gameObject);
		visual.GetComponent<ZenmaroidOverall>().SpotLight = targetPart;
		visual.GetComponent<ZenmaroidOverall>().replaceAll(decks.GetZenmaroid(StateParams["deck"], StateParams["position"]));

		// パーツ表示
		AddPartsPanel("Before");
		AddPartsPanel("After");

		// リスト
		var list = ((GameObject)Instantiate(ListPrefab)).transform;
		list.name = "SolidList";
		list.SetParentEx(this.transform.Find("RightContainer"));
		list.GetComponent<UIRect>().SetAnchor( this.transform.Find("RightContainer").gameObject, 0, 0, 0, 0 );
		list.GetComponent<SolidList>().BufferRows = 7;
		list.GetComponent<SolidList>().OnSolidDisplay += SolidDisplayed;
		list.GetComponent<SolidList>().OnSolidClick += SolidChoiced;
		list.GetComponent<SolidList>().OnListRefresh += ListRefreshed;
		cursorTransform = this.transform.Find("RightContainer/ChoiceCursor");
		// The cursor is moved into the list's content frame so its local position uses the same
		// space as the values from SolidList.GetCellPosition.
		cursorTransform.SetParentEx( list.transform.Find("ScrollView/ContentFrame"));

		// ふよう料金
		var cost = ((GameObject)Instantiate(CostPrefab)).transform;
		cost.name = "DeckCost";
		cost.SetParentEx( this.transform.Find("BottomContainer") );
		cost.GetComponent<UIWidget>().AnchorCornered( cost.parent , UIAnchor.Side.Left );
	}
	void AddPartsPanel(string name)
	{
		var panel = ((GameObject)Instantiate(PartPrefab)).transform;
		panel.SetParentEx( transform.Find("LeftContainer/Spec") );
		panel.name = name + "Spec";
		// Before sits above at y 100 and After below at y -135; After stays empty until a solid is
		// chosen.
		panel.localPosition = new Vector3( 0f, name == "After" ? -135 : 100 , 0f );
		var comp = panel.GetComponent<PartPanel>();
		comp.Part = targetPart;
		if( name == "Before" ) comp.SetSolid(beforeUsed);
		else comp.SetSolid(new FuzzyValue());
	}
	public void OnSwitchClicked()
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );
		SwitchIndex = !SwitchIndex;
	}
	void SolidDisplayed(UnitThumbnail cell, SolidList list)
	{
		// Both flags are cleared first so that flags from an earlier call on the same cell don't
		// carry over.
		cell.Veiled = false;
		cell.CautionMark = false;
		if(decks.IsAssigned(cell.Data["solid_id"], StateParams["deck"]))
		{
			cell.Veiled = true;
		}
		else if(acceptableCost < cell.Data["retention_cost"] )
		{
			cell.Veiled = true;
			cell.CautionMark = true;
		}
	}
	void SolidChoiced(UnitThumbnail cell, SolidList list)
	{
		// A null cell means unmount and becomes an empty FuzzyValue. The checks below run in
		// order: in use elsewhere in the deck, then cost, then leader unmount. The first failing
		// check shows a warning and nothing changes.
		FuzzyValue solid = cell == null ? new FuzzyValue() : cell.Data;
		// Choosing the solid already fitted skips the in-use check, since that solid counts as
		// assigned to this deck.
		if( (int)beforeUsed["solid_id"] != (int)solid["solid_id"] )
		{
			if(decks.IsAssigned(solid["solid_id"], StateParams["deck"]))
			{
				GeneralTop.Veil.PopupMessage( "デッキ内の他の機体で\n使用しています。" , "warning" );
				return;
			}
		}
		// An empty choice costs nothing, so it skips the cost check.
		if( !solid.IsNull() && acceptableCost < solid["retention_cost"] )
		{
			GeneralTop.Veil.PopupMessage( "コストオーバー！" , "warning" );
			return;
		}
		if( !scrappable && solid.IsNull() )
		{
			GeneralTop.Veil.PopupMessage( "アクティブデッキのリーダー機は\n装備解除できません。" , "warning" );
			return;
		}
		transform.Find("LeftContainer/Visual").GetComponent<ZenmaroidOverall>().replacePart(targetPart,solid);
		transform.Find("LeftContainer/Spec/AfterSpec").GetComponent<PartPanel>().SetSolid(solid);
		choiced = solid;
		RefreshCursor(list);

		if( (string)status["tutorial_step"] == "Start" ){
			GeneralTop.Tutorial.ShowCursor( transform.Find("BottomContainer/ButtonSubmit").gameObject , 0f,0, 5.6f, 1.5f);
		}
	}
	public void UnmountClicked()
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );
		SolidChoiced( null , transform.Find("RightContainer/SolidList").GetComponent<SolidList>());
	}
	void ListRefreshed(SolidList list)
	{
		RefreshCursor(list);
	}
	public void OnCancelClicked()
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );
		GeneralTop.Backer.OnBackButtonClick();
	}
	public void OnSubmitClicked()
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );
		var posted = new Dictionary<string, object>();
		posted["deck"] = (int)StateParams["deck"];
		posted["position"] = (int)StateParams["position"];
		// With no truthy solid_id, for example after an unmount, the lowercase part name is posted
		// instead of an id.
		posted["solid"] = choiced["solid_id"] ? (string)choiced["solid_id"] : targetPart.ToString().ToLower();
		ApiConnector.getInstance().Post( "DeckEdit" , posted );
		// The room is left as soon as Post has been called.
		GeneralTop.Backer.ExecuteBack();
	}
	void RefreshCursor(SolidList list)
	{
		int c = 0;
		// A linear search for the chosen solid. If nothing matches, c ends equal to Entries.Count:
		// with 5 entries the cursor goes to GetCellPosition(5), one slot past the last.
		for(c = 0 ; list.Entries.Count > c ; c ++)
		{
			if( (int)list.Entries[c]["solid_id"] == (int)choiced["solid_id"] )
			{
				break;
			}
		}
		cursorTransform.localPosition = SolidList.GetCellPosition(c);
	}
}
