/*
 * Debug toggle for QuestDebug.noCutinCharacterLoad. The object name reads on while the flag is
 * false, and a press flips the flag and returns all debug buttons to the main state.
 */
using UnityEngine;

public class DebugQuestBtn_IPHONE4Bug_CutinCharacterLoad : MonoBehaviour 
{
	private void Start() 
	{
	}
	
	private void Update() 
	{
		// ゼルマロイ顔ロードのOFF/ON
		if(QuestDebug.noCutinCharacterLoad == false) {
			// Compared first so the name is assigned only when it would change.
			if(name != "CutinCharacterLoad(on)")
				name = "CutinCharacterLoad(on)";
		}
		else {
			if(name != "CutinCharacterLoad(off)")
				name = "CutinCharacterLoad(off)";
		}
	}
	
	/*==========================================================================*/
	// ボタンが押された場合の処理
	public void Do()
	{
		Debug.Log("DebugQuestBtn_IPHONE4Bug_CutinCharacterLoad.Do()");
		
		// ゼルマロイ顔ロードのOFF/ON
		QuestDebug.noCutinCharacterLoad = !QuestDebug.noCutinCharacterLoad;
		
		// 全てのデバッグボタンをメインの状態に戻す
		_DebugButtonMain.BackToMainBtn(gameObject);
	}
}
