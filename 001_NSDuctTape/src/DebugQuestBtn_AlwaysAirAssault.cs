/*
 * Debug menu entry that toggles QuestDebug.alwaysAirAssault. Update keeps the object name, which
 * the menu shows as the button label, in step with the flag.
 */
using UnityEngine;

public class DebugQuestBtn_AlwaysAirAssault : MonoBehaviour {

//////////////////////////////////////////////////////////////////////////////
//
//	public メソッド
//
//////////////////////////////////////////////////////////////////////////////
	void Update () {
		// Renames only when the name differs, so it is not rewritten every frame.
		if( !QuestDebug.alwaysAirAssault && name != "alwaysAirAssault(no)" ) {
			name = "alwaysAirAssault(no)";
		}
		else if( QuestDebug.alwaysAirAssault && name != "alwaysAirAssault(yes)" ) {
			name = "alwaysAirAssault(yes)";
		}
	}
	

	public void Do(){
		Debug.Log( "DebugQuestBtn_AlwaysAirAssault.Do()" );
		QuestDebug.alwaysAirAssault = !QuestDebug.alwaysAirAssault;
		_DebugButtonMain.BackToMainBtn( this.gameObject );
	}

}
