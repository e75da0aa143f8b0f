/*
 * Debug menu entry that cycles the sprite color of QuestObj.goBlackForBGFX through black, red and
 * fully transparent. Update mirrors the current step into the object name shown as the label.
 */
using UnityEngine;

public class DebugQuestBtn_RegzaBug_BlackForBGFX_Color : MonoBehaviour {
//////////////////////////////////////////////////////////////////////////////
//
//	public メソッド
//
//////////////////////////////////////////////////////////////////////////////
	enum BG_COLOR {
		black,
		red,
		invisible,
	}
	private BG_COLOR eBGColor;


	void Start () {
		// The state starts at black, so the first Do turns the sprite red.
		eBGColor = BG_COLOR.black;
	}
	

	void Update () {
		if( eBGColor == BG_COLOR.black && name != "BlackForBGFX_Color(black)" ) {
			name = "BlackForBGFX_Color(black)";
		}
		else if( eBGColor == BG_COLOR.red && name != "BlackForBGFX_Color(red)" ) {
			name = "BlackForBGFX_Color(red)";
		}
		else if( eBGColor == BG_COLOR.invisible && name != "BlackForBGFX_Color(invisible)" ) {
			name = "BlackForBGFX_Color(invisible)";
		}

	}
	

	public void Do(){
		Debug.Log( "DebugQuestBtn_RegzaBug_BlackForBGFX_Color.Do()" );
		switch( eBGColor ) {
		case BG_COLOR.black:
			eBGColor = BG_COLOR.red;
			QuestObj.goBlackForBGFX.GetComponent<SpriteRenderer>().color = Color.red;
			break;
		case BG_COLOR.red:
			eBGColor = BG_COLOR.invisible;
			// Zero alpha hides the sprite while the object stays active.
			QuestObj.goBlackForBGFX.GetComponent<SpriteRenderer>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
			break;
		case BG_COLOR.invisible:
		// Any unexpected value falls back to black, restarting the cycle.
		default:
			eBGColor = BG_COLOR.black;
			QuestObj.goBlackForBGFX.GetComponent<SpriteRenderer>().color = Color.black;
			break;
		}
		_DebugButtonMain.BackToMainBtn( this.gameObject );
	}

}
