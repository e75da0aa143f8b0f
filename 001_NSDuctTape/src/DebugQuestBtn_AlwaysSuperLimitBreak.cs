/*
 * Debug menu entry that toggles QuestDebug.alwaysSuperLimitBreak. Update mirrors the flag into the
 * object name, which the menu shows as the button label.
 */
using UnityEngine;

public class DebugQuestBtn_AlwaysSuperLimitBreak : MonoBehaviour {

//////////////////////////////////////////////////////////////////////////////
//
//	public メソッド
//
//////////////////////////////////////////////////////////////////////////////
	void Update () {
		// Assigns the name only when it differs, avoiding a write every frame.
		if( !QuestDebug.alwaysSuperLimitBreak && name != "AlwaysSuperLimitBreak(no)" ) {
			name = "AlwaysSuperLimitBreak(no)";
		}
		else if( QuestDebug.alwaysSuperLimitBreak && name != "AlwaysSuperLimitBreak(yes)" ) {
			name = "AlwaysSuperLimitBreak(yes)";
		}
	}
	

	public void Do(){
		Debug.Log( "DebugQuestBtn_AlwaysSuperLimitBreak.Do()" );
		QuestDebug.alwaysSuperLimitBreak = !QuestDebug.alwaysSuperLimitBreak;
		_DebugButtonMain.BackToMainBtn( this.gameObject );
	}

}
