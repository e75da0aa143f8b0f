/*
 * Shows one zenmaroid of a deck with a panel per part, each of which opens the custom room for
 * that part. Left and right moves between positions are animated in FixedUpdate by a small state
 * machine over z_spring_no and zenmaroid_drag_x. These static fields are shared with
 * GeneralZenmaroidDrag, which writes them on press and drag, and with OnSlideClick. The Visual
 * sits at x = 400 - zenmaroid_drag_x, so 400 centres it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GeneralZenmaroid : GeneralRoom
{
	public GameObject PartPrefab;
	PlayerDecks decks;
	int positionNo;
	/// <summary>
	/// Shared static animation state that both this class and GeneralZenmaroidDrag read and write.
	/// </summary>
	public static float zenmaroid_drag_x = 0;
	public static float zenmaroid_drag_vx;
	public static float zenmaroid_drag_y;
	public static float zenmaroid_drag_ct;
	float old_x;
	float mouseX;
	float mouseY;
	int mouseSw;
	public static int z_spring_no;
	
	IEnumerator Start()
	{
		var status = new PlayerStatus();
		decks = new PlayerDecks();
		yield return StartCoroutine(ServerData.WaitForDownloads());
		BuildChilds(status["tutorial_step"]);
		ShowZenmaroid(StateParams["position"]);

		if( (string)status["tutorial_step"] == "Start" ){
			GeneralTop.Tutorial.ShowCursor( transform.Find("RightContainer/Arm1Panel").gameObject , 0f,0, 9f, 4f);
		}else if( (string)status["tutorial_step"] == "Quest" ){
			GeneralTop.Instance.transform.Find("Tutorial").gameObject.SetActive(false);
			transform.Find("LeftContainer/Visual").localPosition += new Vector3(0,40,0);
			GeneralTop.Instance.BeginDramaInternal( "MenuQuest" , ()=>{
				GeneralTop.Instance.transform.Find("Tutorial").gameObject.SetActive(true);
				GeneralTop.Tutorial.ShowCursor( GameObject.Find("Frame/Menu/Menus/MenuButton2").gameObject , 0f,0, 4f, 3.5f);
			} );
		}
		OpenControl();
		zenmaroid_drag_ct = 0.0f;
		// 400 places the Visual at x 0, the centred rest position.
		zenmaroid_drag_x = 400.0f;


	}
	void BuildChilds(string tutorial)
	{
		foreach(ZenmaroidPart part in System.Enum.GetValues(typeof(ZenmaroidPart)))
		{
			AddPartsPanel(part,tutorial);
		}
	}
	void AddPartsPanel(ZenmaroidPart part,string tutorial)
	{
		var panel = ((GameObject)Instantiate(PartPrefab)).transform;
		panel.name = part.ToString() + "Panel";
		panel.SetParentEx(transform.Find("RightContainer"));
		panel.GetComponent<PartPanel>().Part = part;
		var widget = panel.GetComponent<UIWidget>();
		var y = widget.height / 2;
		// Panels stack downward in enum order: for height h, part 0 sits at 1.5h, part 1 at 0.5h
		// and part 2 at -0.5h.
		panel.localPosition = new Vector3(0, y + ((1-(int)part)*widget.height),0);
		panel.gameObject.AddComponent<BoxCollider>();
		panel.GetComponent<UIWidget>().ResizeCollider();
		var button = panel.gameObject.AddComponent<UIButtonEx>();
		button.onClick.Add(new EventDelegate(()=>{
			ManagerSFX.Play( DataSFX.content.s01_btn );	
			GeneralTop.Backer.PushBackHistory();
			// positionNo is read when the click happens, so it follows the position shown at that
			// moment rather than the one at creation.
			GeneralTop.Instance.ChangeRoom( Room.Custom , "deck",(int)StateParams["deck"], "position",positionNo, "part",UIButton.current.GetComponent<PartPanel>().Part );
		}));
		// Long tap to open unit detail is not added during the "Start" tutorial step, and it does
		// nothing when the panel has no truthy solid.
		if( tutorial != "Start"){
			button.onLongTap.Add(new EventDelegate(()=>{
				var status = UIButton.current.GetComponent<PartPanel>().GetSolid();
				if( !status ) return;
				ManagerSFX.Play( DataSFX.content.s01_btn );	
				GeneralTop.Backer.PushBackHistory();
				GeneralTop.Instance.ChangeRoom( Room.UnitDetail , "info",status );
			}));
		}
	}
	public void OnSlideClick( GameObject pushed )
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );
		// A button named "Next" starts spring 4, which goes to the next position; any other button
		// starts spring 1, which goes to the previous one.
		if( pushed.transform.name != "Next" ) z_spring_no = 1;
		else z_spring_no = 4;
	}
	//zenmaroid 変わる変わる
	void ShowZenmaroid(int positionNo)
	{
		// Six labels, so positionNo must be 0 to 5 to index them.
		var posString = new string[]{"1st","2nd","3rd","4th","5th","6th"};
		this.positionNo = positionNo;
		var zenmaroid = decks.GetZenmaroid(StateParams["deck"], positionNo);
		transform.Find("LeftContainer/Visual").GetComponent<ZenmaroidOverall>().replaceAll(zenmaroid);
		foreach(ZenmaroidPart part in System.Enum.GetValues(typeof(ZenmaroidPart)))
		{
			var value = zenmaroid[part.ToString().ToLower()];
			transform.Find("RightContainer/"+part.ToString() + "Panel").GetComponent<PartPanel>().SetSolid(value);
		}
		// When the body has no truthy unit_name, a fixed placeholder string is used.
		var name = (bool)(zenmaroid["body"]["unit_name"]) ? (string)zenmaroid["body"]["unit_name"] : "\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000";
		transform.Find("LeftContainer/Information/Switcher/Name").GetComponent<UILabel>().text = string.Format( "{0}/{1}",posString[positionNo],(string)name);
		transform.Find("LeftContainer/Information/Cost/Value").GetComponent<UILabel>().text = decks.GetCost(StateParams["deck"],positionNo).ToString();
	}
	void FixedUpdate () 
	{
		//バネ処理
		switch (z_spring_no) {
			case 0 :
				;
			break;

			case 1 :
				
				zenmaroid_drag_x -= 40.0f;	
				if( zenmaroid_drag_x < 0.0f ){
					zenmaroid_drag_x = 0.0f;
					z_spring_no = 0;
					int positionNo = this.positionNo - 1;
					if(positionNo < 0){
						// Going back from position 0 wraps to the last position of the deck.
						positionNo = decks[StateParams["deck"]].Count - 1;
					}else if(decks[StateParams["deck"]].Count <= positionNo){
						positionNo = 0;
					}
					stateParams["position"] = positionNo;
					this.ShowZenmaroid(positionNo);
					z_spring_no = 3;
					// 700 puts the Visual at x -300, from where spring 3 eases it back; for
					// example, 700 becomes 700 - 300/16 = 681.25 on the next step.
					zenmaroid_drag_x = 700.0f;
				}
			break;	

			case 2 :
				zenmaroid_drag_x += (float)(400.0f - zenmaroid_drag_x) / 16.0f;	
				if( zenmaroid_drag_x > 400.0f ){
					zenmaroid_drag_x = 0.0f;
					z_spring_no = 0;
				}
			break;

			case 3:
			zenmaroid_drag_x -= (float)(zenmaroid_drag_x - 400.0f) / 16.0f;	
				if( zenmaroid_drag_x < 400.0f ){
					zenmaroid_drag_x = 0.0f;
					z_spring_no = 0;
				}
			break;
			
			case 4 :
				zenmaroid_drag_x += 40.0f;	
				if( zenmaroid_drag_x > 800.0f ){
					zenmaroid_drag_x = 800.0f;
					z_spring_no = 0;
					int positionNo = this.positionNo + 1;
					if(positionNo < 0){
						positionNo = decks[StateParams["deck"]].Count - 1;
					}else if(decks[StateParams["deck"]].Count <= positionNo){
						positionNo = 0;
					}
					stateParams["position"] = positionNo;
					this.ShowZenmaroid(positionNo);
					z_spring_no = 2;
					// -300 puts the Visual at x 700; spring 2 then gives -300 + 700/16 = -256.25
					// on the next step.
					zenmaroid_drag_x = -300.0f;
				}
			break;
			}
		GameObject o = this.transform.Find("LeftContainer/Visual").gameObject;
		o.transform.localPosition = new Vector3(400 - zenmaroid_drag_x, zenmaroid_drag_y, 0.0f);	
	}
}

public class GeneralZenmaroidDrag : MonoBehaviour {
	float old_x;
	float mouseX;
	float mouseY;
	int mouseSw;
	
	void Start () {
	}
	void Update () {
	}
	/// <summary>
	/// Pressing stops the spring. On release the checks run in sequence and the last one that
	/// matches wins. Example: with drag_x 550 and drag_ct 0, the checks for springs 2, 3 and 4 all
	/// match, so spring 4 is chosen.
	/// </summary>
	void OnPress(bool isDown) {
		if( isDown ){
			mouseSw = 1;
			GeneralZenmaroid.z_spring_no = 0;
		}else{
			mouseSw = 0;
			if( GeneralZenmaroid.zenmaroid_drag_x < 300.0f ){
				GeneralZenmaroid.z_spring_no = 1;
			}
			if( GeneralZenmaroid.zenmaroid_drag_x > 300.0f && GeneralZenmaroid.zenmaroid_drag_ct < 400.0f ){
				GeneralZenmaroid.z_spring_no = 2;
			}
			if( GeneralZenmaroid.zenmaroid_drag_x > 400.0f && GeneralZenmaroid.zenmaroid_drag_ct < 500.0f ){
				GeneralZenmaroid.z_spring_no = 3;
			}
			if( GeneralZenmaroid.zenmaroid_drag_x > 500.0f ){
				GeneralZenmaroid.z_spring_no = 4;
			}
		}
	} 
	void OnDrag() {
		// The first drag after a press only records the pointer x, so the jump from the press
		// point isn't counted.
		if( mouseSw == 1 ){
			mouseX = Input.mousePosition.x;
			old_x = mouseX;
			mouseSw = 2;	
			Debug.Log(mouseX);
			return;
		}
		mouseX = Input.mousePosition.x;
		mouseY = Input.mousePosition.y;
		// Moving the pointer left raises zenmaroid_drag_x, which moves the Visual left; a 10-pixel
		// move left adds 24.
		GeneralZenmaroid.zenmaroid_drag_ct = ( old_x - mouseX ) * 2.4f;
		old_x = mouseX;
		GeneralZenmaroid.zenmaroid_drag_x += GeneralZenmaroid.zenmaroid_drag_ct;
		GeneralZenmaroid.zenmaroid_drag_ct = 0.0f;
	} 
}
