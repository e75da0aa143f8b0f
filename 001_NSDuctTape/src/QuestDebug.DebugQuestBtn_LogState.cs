/*
 * Debug button that calls QuestDebug.LogState when pressed.
 */
using UnityEngine;

public class DebugQuestBtn_LogState : MonoBehaviour 
{
	/*==========================================================================*/
	// ボタンが押された場合の処理
	public void Do()
	{
		QuestDebug.LogState();
	}
}
