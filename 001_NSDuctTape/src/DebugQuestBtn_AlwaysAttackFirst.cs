/*
 * Debug menu entry that cycles QuestDebug.alwaysAttackFirst through -1, 0 and 1. Update mirrors
 * the value into the object name used as the button label.
 */
using UnityEngine;

public class DebugQuestBtn_AlwaysAttackFirst : MonoBehaviour {

//////////////////////////////////////////////////////////////////////////////
//
//	public メソッド
//
//////////////////////////////////////////////////////////////////////////////
	void Update () {
		if( QuestDebug.alwaysAttackFirst == -1 && name != "alwaysAttackfirst(none)" ) {
			name = "alwaysAttackfirst(none)";
		}
		else if( QuestDebug.alwaysAttackFirst == 0 && name != "alwaysAttackfirst(0)" ) {
			name = "alwaysAttackfirst(0)";
		}
		else if( QuestDebug.alwaysAttackFirst == 1 && name != "alwaysAttackfirst(1)" ) {
			name = "alwaysAttackfirst(1)";
		}
	}
	

	public void Do(){
		QuestDebug.alwaysAttackFirst++;
		// Wraps after 1: a value of 1 becomes 2 and then -1, so the cycle runs -1, 0, 1, -1.
		if( QuestDebug.alwaysAttackFirst == 2 ) {
			QuestDebug.alwaysAttackFirst = -1;
		}
		_DebugButtonMain.BackToMainBtn( this.gameObject );
	}

}
