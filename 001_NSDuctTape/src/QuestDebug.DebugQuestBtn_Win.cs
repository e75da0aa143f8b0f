/*
 * Debug button that wins the quest by moving to the last stage index and setting STAGE_END_INIT,
 * so the stage end runs as if on the final stage, then resets the debug buttons.
 */
using UnityEngine;

public class DebugQuestBtn_Win : MonoBehaviour 
{
	/*==========================================================================*/
	// ボタンを押したらクエストをクリアする処理
	public void Do()
	{
		QuestCommon.m_iStage = QuestData.stages.Count - 1;
		QuestCommon.m_eQuestState = Q_GAME_STATE.STAGE_END_INIT;
		
		// 全てのデバッグボタンをメインの状態に戻す
		_DebugButtonMain.BackToMainBtn(gameObject);
	}
}
