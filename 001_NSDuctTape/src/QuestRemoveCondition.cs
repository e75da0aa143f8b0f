/*
 * At a turn change, counts down the remaining turns of every condition on each alive robot of one
 * side. Expired conditions are removed along with their display effect, and QuestShowConditionFX
 * is then allowed to play. Init returns NEXT only when no alive robot on that side has any
 * condition. Otherwise Do is called until the effect display reports NEXT.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------------
// ターン経過時の持続条件残りターンへり
//--------------------------------------
public class QuestRemoveCondition {
	public static Q_GAME_STATE_RET 		Init(int iSide) {
		// 通常はすぐ次のステートへ渡す
		Q_GAME_STATE_RET	eRet = Q_GAME_STATE_RET.NEXT;

		// 条件表示FXを初期化しておく
		QuestShowConditionFX.Init();

		// 一時的なリストを作成して操作中に消しても良いようにして全キャラの条件ターンを減らす
		List<int>		iTempList = QuestCommon.GetAliveList(iSide, true, QuestCommon.CHECK_ORDER.REGULAR);
		for(int i=0; i < iTempList.Count; i++) {
			int		iZenmaroidIdx = iTempList[i];
			
			// Walking backwards keeps the unvisited entries at the same index if RemoveCondition
			// drops one. A condition with 1 turn left reaches 0 and is removed. One with 3 drops
			// to 2 and is written back through AddCondition with its other fields unchanged.
			for(int iCond=QuestSkill.m_sCondition[iSide, iZenmaroidIdx].Count-1; iCond >= 0; iCond--) {
				QuestSkill.CONDITION_DATA	sData = QuestSkill.m_sCondition[iSide, iZenmaroidIdx][iCond];
				
				// 1ターン減らす
				sData.restTurn--;
				Debug.Log("スキル持続残り" + sData.restTurn + "たーん");

				// 値入れ換え
				if(sData.restTurn <= 0)
				{
					// 持続残りが０になったら持続条件を消す
					QuestShowConditionFX.Remove(iSide, iZenmaroidIdx, sData.eType);
					QuestSkill.RemoveCondition(iSide, iZenmaroidIdx, sData.eType);
					// なんか動く可能性があるので次へ
					eRet = Q_GAME_STATE_RET.CONTINUE;
 				}
				else
				{
					// 持続残りが残っていれば、持続ターン以外は変更なしで再加入によりターンを戻す
					QuestSkill.AddCondition(iSide, iZenmaroidIdx, sData.eType, sData.eColorCode, sData.eBodyType, sData.value, sData.restTurn);
					// なんか動く可能性があるので次へ
					eRet = Q_GAME_STATE_RET.CONTINUE;
				}
			}
		}
		
		return(eRet);
	}
	
	public static Q_GAME_STATE_RET 		Do() {
		// 通常は終了
		Q_GAME_STATE_RET	eRet = Q_GAME_STATE_RET.CONTINUE;
		
		// 条件表示FXを表示する
		Q_GAME_STATE_RET	retFX = QuestShowConditionFX.Do();

		if(retFX == Q_GAME_STATE_RET.NEXT) {
			// FXの終了を得たら終了する
			eRet = Q_GAME_STATE_RET.NEXT;
		}
		
		return(eRet);
	}
}
