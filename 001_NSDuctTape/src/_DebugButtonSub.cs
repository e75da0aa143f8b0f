/*
 * Nested debug list. The main menu sends it Do, after which OnGUI draws its children as buttons in
 * up to three columns of eight and sends Do to the clicked child. HideSubBtns and BackToMainBtn
 * close it, passing the request to nested lists or to its parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class _DebugButtonSub : MonoBehaviour {

	public List<GameObject> goLs;
	public bool closeListOnClick = true;
	Rect rectButton;
	public bool	bDo;
	
	void Start () {
		foreach( Transform child in transform ) {
			goLs.Add( child.gameObject );
		}
		bDo = false;
	}

	
	public void Do() {
		bDo = true;
	}


	void OnGUI() {
		if( bDo ) {
			rectButton = new Rect(Screen.width*0.2f, Screen.height*0.1f, Screen.width*0.25f, Screen.height*0.1f);
			
			for(int i=0; i<goLs.Count; i++) {
				bool bDoFlg;
				// Columns hold entries 0–7, 8–15, then 16 onward in a third column that keeps
				// growing downward.
				if( i<8 ) {
					bDoFlg = GUI.Button(new Rect(rectButton.x + (rectButton.width * 0.0f)
											, rectButton.y + (rectButton.height*i)
											,rectButton.width
											,rectButton.height)
											, goLs[i].name);
				}
				else if( i<16 ) {
					bDoFlg = GUI.Button(new Rect(rectButton.x + (rectButton.width * 1.0f)
											, rectButton.y + (rectButton.height*(i-8))
											,rectButton.width
											,rectButton.height)
											, goLs[i].name);
				}
				else {
					bDoFlg = GUI.Button(new Rect(rectButton.x + (rectButton.width * 2.0f)
											, rectButton.y + (rectButton.height*(i-16))
											,rectButton.width
											,rectButton.height)
											, goLs[i].name);
				}
				if( bDoFlg ) {
					// Inactive children are drawn but ignore clicks.
					if( goLs[i].activeSelf ) {
						goLs[i].SendMessage("Do");

						if( closeListOnClick ) {
							bDo = false;
						}
					}
				}
			}
		}
	}


	public void HideSubBtns() {
		bDo = false;
		_DebugButtonMain.HideSubBtns(goLs);
	}


	public void BackToMainBtn() {
		bDo = false;
		_DebugButtonMain.BackToMainBtn( this.gameObject );
	}


}
