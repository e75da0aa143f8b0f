/*
 * GUI button placed just below the pause button that toggles a log view. Turning it on shows the
 * screen log, dumps state through QuestDebug.LogState and pauses. Turning it off hides the log and
 * unpauses.
 */
using UnityEngine;

public class DebugQuestBtn_ShowLog : MonoBehaviour 
{
	// デフォルトはfalse
	private bool bShowLog = false;
	
	/*==========================================================================*/
	// 初期化
	private void Start() 
	{
		// The object disables itself outside debug builds, so OnGUI never draws the button there.
		gameObject.SetActive(Debug.isDebugBuild);
	}
	
	/*==========================================================================*/
	void OnGUI()
	{
		if(GUI.Button(new Rect(0, Screen.height / 2 + (Screen.width * 0.10f), Screen.width * 0.10f, Screen.width * 0.10f), "Show Log" )) {
			bShowLog = !bShowLog;
			
			if(bShowLog == true) {
				Debug.Log("DebugQuestBtn_ShowLog.OnGUI()");
				QuestDebug.logScreen = true;
				
				// 表示
				QuestObj.goScreenLog.SetActive(true);
				
				// 情報を吐く
				QuestDebug.LogState();
				
				// ログ表示時に操作が邪魔にならないようにポーズさせておく
				QuestDebug.pause = true;
			}
			else {
				QuestDebug.logScreen = false;
			
				// 非表示
				QuestObj.goScreenLog.SetActive(false);
				
				// ポーズ解除
				QuestDebug.pause = false;
			}
		}
	}
}
