/*
 * Debug toggle for QuestDebug.logCoef. The current on/off state is copied into the object name
 * every frame.
 */
using UnityEngine;

public class DebugQuestBtn_LogCoef : MonoBehaviour 
{
	
	private void Start() 
	{
	}
	
	private void Update() 
	{
		// on/offをボタン名で表示
		if(QuestDebug.logCoef)
			gameObject.name = "LogCoef(on)";
		else
			gameObject.name = "LogCoef(off)";
	}
	
	/*==========================================================================*/
	// ボタンが押された場合の処理
	public void Do()
	{
		// ON/OFFを切り替える
		QuestDebug.logCoef = !QuestDebug.logCoef;
	}
}
