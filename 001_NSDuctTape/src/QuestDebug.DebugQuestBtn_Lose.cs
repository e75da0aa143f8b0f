/*
 * Debug button that forces a loss: it sets the reason to enemyAttack, jumps the quest state to the
 * lose-effect start, and resets the debug buttons.
 */
using UnityEngine;

public class DebugQuestBtn_Lose : MonoBehaviour 
{
	/*==========================================================================*/
	// ボタンを押したら負け演出へ飛ぶ処理
	public void Do()
	{
		QuestCommon.m_eLoseBecause = QuestCommon.LOSE_BECAUSE.enemyAttack;
		QuestCommon.m_eQuestState = Q_GAME_STATE.SHOW_LOSE_EFFECT_INIT;
		
		// 全てのデバッグボタンをメインの状態に戻す
		_DebugButtonMain.BackToMainBtn(gameObject);
	}
}
