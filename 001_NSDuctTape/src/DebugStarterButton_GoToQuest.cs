/*
 * Starter button that clears QuestDebug.effectTestOnlyMode and then loads the Quest scene with
 * that flag off.
 */
using UnityEngine;

public class DebugStarterButton_GoToQuest : MonoBehaviour {
//////////////////////////////////////////////////////////////////////////////
//
//	public メソッド
//
//////////////////////////////////////////////////////////////////////////////
	void Start(){
		
	}
	
	
	public void Do(){
		QuestDebug.effectTestOnlyMode = false;
		Application.LoadLevel( "Quest" );
	}
	
}
