/*
 * Debug toggle for QuestDebug.noCutinZenmaroidShow. The object name reads on while the flag is
 * false, and a press flips the flag and returns all debug buttons to the main state.
 */
using UnityEngine;

public class DebugQuestBtn_IPHONE4Bug_CutinZenmaroidShow : MonoBehaviour 
{
	private void Start() 
	{
	}
	
	private void Update() 
	{
		// ゼルマロイ表示のOFF/ON
		if(QuestDebug.noCutinZenmaroidShow == false) {
			// Compared first so the name is assigned only when it would change.
			if(name != "CutinZenmaroidShow(on)")
				name = "CutinZenmaroidShow(on)";
		}
		else {
			if(name != "CutinZenmaroidShow(off)")
				name = "CutinZenmaroidShow(off)";
		}
	}
	
	/*==========================================================================*/
	// ボタンが押された場合の処理
	public void Do()
	{
		Debug.Log("DebugQuestIPHONE4Bug_CutinZenmaroidShow.Do()");
		
		// ゼルマロイ表示のOFF/ON
		QuestDebug.noCutinZenmaroidShow = !QuestDebug.noCutinZenmaroidShow;
		
		// 全てのデバッグボタンをメインの状態に戻す
		_DebugButtonMain.BackToMainBtn(gameObject);
	}
}
