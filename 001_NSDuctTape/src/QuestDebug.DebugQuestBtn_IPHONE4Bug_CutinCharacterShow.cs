/*
 * Debug toggle for QuestDebug.noCutinCharacterShow. The object name reads on while the flag is
 * false, and a press flips the flag and returns all debug buttons to the main state.
 */
using UnityEngine;

public class DebugQuestBtn_IPHONE4Bug_CutinCharacterShow : MonoBehaviour 
{
	private void Start() 
	{
	}
	
	private void Update() 
	{
		// ゼルマロイ顔表示のOFF/ON
		if(QuestDebug.noCutinCharacterShow == false) {
			// Compared first so the name is assigned only when it would change.
			if(name != "CutinCharacterShow(on)")
				name = "CutinCharacterShow(on)";
		}
		else {
			if(name != "CutinCharacterShow(off)")
				name = "CutinCharacterShow(off)";
		}
	}
	
	/*==========================================================================*/
	// ボタンが押された場合の処理
	public void Do()
	{
		Debug.Log("DebugQuestBtn_IPHONE4Bug_CutinCharacterShow.Do()");
		
		// ゼルマロイ顔表示のOFF/ON
		QuestDebug.noCutinCharacterShow = !QuestDebug.noCutinCharacterShow;
		
		// 全てのデバッグボタンをメインの状態に戻す
		_DebugButtonMain.BackToMainBtn(gameObject);
	}
}
