/*
 * Toggles Time.timeScale between 1 and 10; any other current scale goes to 1, not 10.
 */
using UnityEngine;

public class DebugQuestBtn_GameSpeedx10 : MonoBehaviour {
//////////////////////////////////////////////////////////////////////////////
//
//	public メソッド
//
//////////////////////////////////////////////////////////////////////////////
	public void Do(){
		
		if( Time.timeScale == 1.0f )
		{
			Time.timeScale = 10.0f;
		}
		else
		{
			Time.timeScale = 1.0f;
		}
	}




}
