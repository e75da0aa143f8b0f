/*
 * Debug toggle for QuestDebug.noCutinZenmaroidLoad. The object name reads on while the flag is
 * false, and a press flips the flag and returns all debug buttons to the main state.
 */
using UnityEngine;

public class DebugQuestBtn_IPHONE4Bug_CutinZenmaroidLoad : MonoBehaviour 
{
	private void Start() 
	{
	}
	
	private void Update() 
	{
		// ゼルマロイロードのOFF/ON
		if(QuestDebug.noCutinZenmaroidLoad == false) {
			// Compared first so the name is assigned only when it would change.
			if(name != "CutinZenmaroidLoad(on)")
				name = "CutinZenmaroidLoad(on)";
		}
		else {
			if(name != "CutinZenmaroidLoad(off)")
				name = "CutinZenmaroidLoad(off)";
		}
	}
	
	/*==========================================================================*/
	// ボタンが押された場合の処理
	public void Do()
	{
		Debug.Log("DebugQuestBtn_IPHONE4Bug_CutinZenmaroidLoad.Do()");
		
		// ゼルマロイロードのOFF/ON
		QuestDebug.noCutinZenmaroidLoad = !QuestDebug.noCutinZenmaroidLoad;
		
		// 全てのデバッグボタンをメインの状態に戻す
		_DebugButtonMain.BackToMainBtn(gameObject);
	}
}
