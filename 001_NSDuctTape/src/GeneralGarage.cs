/*
 * Garage hub. It shows one deck at a time, can make the shown deck the active one, and routes the
 * menu buttons to other rooms; which deck is shown comes from StateParams and otherwise from the
 * active deck.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GeneralGarage : GeneralRoom
{
	DeckDisplayer decks;
	int activeNo;
	public GameObject DeckPrefab;
	
	IEnumerator Start()
	{
		var status = new PlayerStatus();
		yield return StartCoroutine(ServerData.WaitForDownloads());
		BuildChilds();
		activeNo = (int)status["active_deck"];
		// A deck passed in StateParams takes priority, so returning to this room shows the deck
		// that was being viewed.
		decks.DeckNo = StateParams["deck"].IsNull() ? activeNo : (int)StateParams["deck"];
		RefleshSwitch();

		if( (string)status["tutorial_step"] == "Start" ){
			GeneralTop.Tutorial.ShowCursor(decks.transform.Find("Roid0").gameObject,32,78.5f,6.5f,6.8f);
			OpenControl();	//Startでなければ開くな
		}
	}
	void BuildChilds()
	{
		var deckBase = transform.Find("Deck").gameObject;
		decks = ((GameObject)(Instantiate(DeckPrefab))).GetComponent<DeckDisplayer>();
		decks.gameObject.SetParentEx( deckBase );
		decks.OnDeckChange += DeckChanged;
		decks.transform.localPosition = new Vector3(0,30,0);
	}
	public void OnSwitchClick()
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );
		// A deck can be made active only if its position 0, the leader, can operate.
		if( !decks.IsOperable(0))
		{
			GeneralTop.Veil.PopupMessage( "このデッキをアクティブにするには\nまずリーダー機を組み上げてください" , "warning" );
		}
		else
		{
			var posted = new Dictionary<string, int> { {"active",decks.DeckNo} };
			ApiConnector.getInstance().Post( "DeckChange" , posted );
			activeNo = decks.DeckNo;
			RefleshSwitch();
		}
	}
	void DeckChanged(DeckDisplayer displayer)
	{
		// Storing the shown deck in stateParams keeps it when navigation comes back here.
		stateParams["deck"] = displayer.DeckNo;
		RefleshSwitch();
	}
	void RefleshSwitch()
	{
		// The switch is clickable only while the shown deck differs from the active one.
		var enabled = decks.DeckNo != activeNo;
		transform.Find("Deck/ChangeSwitch").GetComponent<UIButton>().isEnabled = enabled;
		transform.Find("Deck/ChangeSwitch/Label").GetComponent<UILabel>().text = enabled ? "メインデッキにする" : "メインデッキに設定中";
	}
	public void OnMenuClick()
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );	
		// History is pushed before ChangeRoom so back navigation returns here; the target room and
		// mode come from the clicked button's name.
		GeneralTop.Backer.PushBackHistory();
		switch(UIButton.current.name)
		{
		case "Menu0":
			GeneralTop.Instance.ChangeRoom(Room.UnitList);
			break;
		case "Menu1":
			GeneralTop.Instance.ChangeRoom(Room.UnitList, "mode","enhance" );
			break;
		case "Menu2":
			GeneralTop.Instance.ChangeRoom(Room.UnitList, "mode","evolve" );
			break;
		case "Menu3":
			GeneralTop.Instance.ChangeRoom(Room.UnitList, "mode","build" );
			break;
		case "Menu4":
			GeneralTop.Instance.ChangeRoom(Room.Discard);
			break;
		}
	}
}
