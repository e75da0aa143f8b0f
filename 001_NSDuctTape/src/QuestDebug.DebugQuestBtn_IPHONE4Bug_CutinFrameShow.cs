/*
 * Debug toggle for QuestDebug.noCutinFrameShow. The object name reads on while the flag is false,
 * and a press flips the flag and returns all debug buttons to the main state.
 */
using UnityEngine;

public class DebugQuestBtn_IPHONE4Bug_CutinFrameShow : MonoBehaviour 
{
	private void Start() 
	{
	}
	
	private void Update() 
	{
		// ゼルマロイ枠表示のOFF/ON
		if(QuestDebug.noCutinFrameShow == false) {
			// Compared first so the name is assigned only when it would change.
			if(name != "CutinFrameShow(on)")
				name = "CutinFrameShow(on)";
		}
		else {
			if(name != "CutinFrameShow(off)")
				name = "CutinFrameShow(off)";
		}
	}
	
	/*==========================================================================*/
	// ボタンが押された場合の処理
	public void Do()
	{
		Debug.Log("DebugQuestBtn_IPHONE4Bug_CutinFrameShow.Do()");
		
		// ゼルマロイ枠表示のOFF/ON
		QuestDebug.noCutinFrameShow = !QuestDebug.noCutinFrameShow;
		
		// 全てのデバッグボタンをメインの状態に戻す
		_DebugButtonMain.BackToMainBtn(gameObject);
	}
}
