/*
 * Debug menu entry that toggles QuestDebug.effectLaunch, which Start resets to false. It renames
 * its own object so the menu label shows the new state.
 */
using UnityEngine;

public class DebugEffectSwitchLaunch : MonoBehaviour {
//////////////////////////////////////////////////////////////////////////////
//
//	public メソッド
//
//////////////////////////////////////////////////////////////////////////////
	

	void Start () {
		QuestDebug.effectLaunch = false;
	}
	

	void Update () {
		
	}
	



	public void Do(){
		Debug.Log( "DebugEffectSwitchLaunch.Do()" );
		QuestDebug.effectLaunch = !QuestDebug.effectLaunch;

		if(!QuestDebug.effectLaunch)
		{
			this.gameObject.name = "Switch_Launch(no)";
		}
		else
		{
			this.gameObject.name = "Switch_Launch(yes)";
		}
		
		 // Asks the parent menu to close.
		 _DebugButtonMain.BackToMainBtn( this.gameObject );
	}
	



}
