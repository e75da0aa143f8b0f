/*
 * Debug button that jumps the quest state to STAGE_END_INIT and returns all debug buttons to the
 * main state.
 */
using UnityEngine;

public class DebugQuestBtn_StageClear : MonoBehaviour 
{
	/*==========================================================================*/
	// ボタンを押したらステージ終了処理へ飛ぶ処理
	public void Do()
	{
		QuestCommon.m_eQuestState = Q_GAME_STATE.STAGE_END_INIT;
		
		// 全てのデバッグボタンをメインの状態に戻す
		_DebugButtonMain.BackToMainBtn(gameObject);
	}
}
