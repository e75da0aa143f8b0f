/*
 * Debug menu entry that toggles a local half-transparency flag. Do sets the alpha of both ground
 * textures, the sky texture and, when present, the result background sprite to 0.5, or back to 1.
 * Update shows the flag in the object name used as the button label.
 */
using UnityEngine;

public class DebugQuestBtn_RegzaBug_BG_Half : MonoBehaviour {
//////////////////////////////////////////////////////////////////////////////
//
//	public メソッド
//
//////////////////////////////////////////////////////////////////////////////
	bool bHalf;


	void Start () {
		// Starts opaque, so the first Do halves the alpha.
		bHalf = false;
	}
	

	void Update () {
		// Labels refresh only once the first ground object exists.
		if( QuestObj.goBGGround[0] != null ) {
			if(!bHalf && name != "BG_Half(off)") {
				name = "BG_Half(off)";
			}
			else if(bHalf && name != "BG_Half(on)") {
				name = "BG_Half(on)";
			}
		}
	}
	

	public void Do(){
		Debug.Log( "DebugQuestBtn_RegzaBug_BG_Half.Do()" );
		bHalf = !bHalf;
		if(bHalf) {
			// White RGB leaves the textures untinted; only alpha changes.
			QuestObj.goBGGround[0].GetComponent<UITexture>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			QuestObj.goBGGround[1].GetComponent<UITexture>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			QuestObj.goBGSky.GetComponent<UITexture>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			// The result sprite may not exist, so it is updated only when present.
			if( QuestObj.goResultBgScreen1 != null ) {
				QuestObj.goResultBgScreen1.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			}
		} else {
			QuestObj.goBGGround[0].GetComponent<UITexture>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			QuestObj.goBGGround[1].GetComponent<UITexture>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			QuestObj.goBGSky.GetComponent<UITexture>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			if( QuestObj.goResultBgScreen1 != null ) {
				QuestObj.goResultBgScreen1.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
		}
		_DebugButtonMain.BackToMainBtn( this.gameObject );
	}

}
