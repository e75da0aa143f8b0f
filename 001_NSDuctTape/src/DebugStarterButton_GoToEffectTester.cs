/*
 * Starter button that sets QuestDebug.effectTestOnlyMode to true and then loads the Quest scene.
 * The flag is a static member, so it survives the scene load.
 */
using UnityEngine;

public class DebugStarterButton_GoToEffectTester : MonoBehaviour {
//////////////////////////////////////////////////////////////////////////////
//
//	public メソッド
//
//////////////////////////////////////////////////////////////////////////////
	void Start () {
		
	}
	
	
	

	public void Do(){
		QuestDebug.effectTestOnlyMode = true;
		Application.LoadLevel( "Quest" );
	}

}
