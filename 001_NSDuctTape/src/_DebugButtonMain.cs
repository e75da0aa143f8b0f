/*
 * Draws an on-screen Debug toggle and, while it is open, one button per child object, labelled
 * with that child's name; a click sends Do to the child. A child with _DebugButtonSub opens its
 * own list, so the main list hides while the toggle stays on; any other child closes the menu.
 * Entries call the static BackToMainBtn to make their parent close, and switching the toggle off
 * tells sub-lists to hide.
 */
using System.Collections.Generic;
using UnityEngine;

public class _DebugButtonMain : MonoBehaviour {

	public List<GameObject> goLs;
	Rect rectButton;
	public bool bMainBtnOn;
	public bool bShowSubBtns;

	void Start () {
		// Children are gathered once on Start and appended to any list set in the inspector.
		foreach( Transform child in transform ){
			goLs.Add( child.gameObject );
		}
		bMainBtnOn = false;
		bShowSubBtns = false;
	}
	
	
	void OnGUI () {
		if(!bMainBtnOn){
			GUI.color = Color.blue;
		}
		// A square button a tenth of the screen width wide, at the left edge, just above
		// mid-height.
		if(GUI.Button(new Rect(0, Screen.height/2 - (Screen.width*0.1f), Screen.width*0.1f, Screen.width*0.1f), "Debug")){
			if(!bMainBtnOn){
				bMainBtnOn = true;
				bShowSubBtns = true;
			}
			else{
				bMainBtnOn = false;
				if( bShowSubBtns ) {
					bShowSubBtns = false;
				}
				HideSubBtns(goLs);
			}
		}
		GUI.color = Color.white;
		
		if( bMainBtnOn && bShowSubBtns ){
			rectButton = new Rect(Screen.width*0.2f, Screen.height*0.1f, Screen.width*0.25f, Screen.height*0.1f);
			
			for(int i=0;i<goLs.Count;i++){
				bool bDo;
				// The first eight entries fill one column; later ones fill a second column
				// starting again at the top row.
				if( i<8 ) {
					bDo = GUI.Button(new Rect(rectButton.x
											, rectButton.y + (rectButton.height*i)
											,rectButton.width
											,rectButton.height)
											, goLs[i].name);
				}
				else {
					bDo = GUI.Button(new Rect(rectButton.x + rectButton.width
											, rectButton.y + (rectButton.height*(i-8))
											,rectButton.width
											,rectButton.height)
											, goLs[i].name);
				}
				if( bDo ) {
					goLs[i].SendMessage("Do");
					_DebugButtonSub subBtn = goLs[i].GetComponent<_DebugButtonSub>();
					if( subBtn ) {
						bShowSubBtns = false;
					}
					else {
						bMainBtnOn = false;
					}
				}
			}
		}
	}


	public void BackToMainBtn() {
		bMainBtnOn = false;
		bShowSubBtns = false;
	}

	public static void HideSubBtns(List<GameObject> goLs){
		for(int i=0;i<goLs.Count;i++)
		{
			_DebugButtonSub subBtn = goLs[i].GetComponent<_DebugButtonSub>();
			
			if( subBtn )
			{
				goLs[i].SendMessage("HideSubBtns");
			}
		}
	}


	public static void BackToMainBtn(GameObject go) {
		
		GameObject mom = go.transform.parent.gameObject;

		_DebugButtonSub subBtn = mom.GetComponent<_DebugButtonSub>();		//副ボタンか調べる
		_DebugButtonMain mainBtn = mom.GetComponent<_DebugButtonMain>();	//主ボタンか調べる
		if( subBtn!=null || mainBtn!=null ) {
			mom.SendMessage("BackToMainBtn");
		}
	}


}
