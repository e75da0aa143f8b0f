/*
 * Debug toggle for QuestDebug.logScreen that also shows or hides the screen log object to match.
 * The object name mirrors the flag every frame.
 */
using UnityEngine;

public class DebugQuestBtn_LogScreen : MonoBehaviour 
{
	
	private void Start() 
	{
	}
	
	private void Update() 
	{
		// on/offをボタン名で表示
		if(QuestDebug.logScreen)
			gameObject.name = "logScreen(on)";
		else
			gameObject.name = "logScreen(off)";
	}
	
	/*==========================================================================*/
	// ボタンが押された場合の処理
	public void Do()
	{
		// ON/OFFを切り替える
		QuestDebug.logScreen = !QuestDebug.logScreen;
		
		// オブジェクトのONOFF
		QuestObj.goScreenLog.SetActive(QuestDebug.logScreen);
	}
}
