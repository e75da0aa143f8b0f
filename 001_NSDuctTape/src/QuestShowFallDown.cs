/*
 * Plays the fall of a launched enemy back to the ground, while the background returns from its
 * raised position. Init records the target's current local position, builds a fixed timeline from
 * the quest timer and plays the jump sound. Do is then called each frame and runs two separate
 * timelines: one for the target, and one for the sky, the ground and the other units. It returns
 * NEXT only when both timelines are past their last window, and at that point it resets the launch
 * level to 0. Start positions, the alive list and the per-level offsets are read from
 * QuestShowLaunchUp.
 */
using UnityEngine;


public class QuestShowFallDown
{
	// 共通
	private static float m_fEnemyMoveDownStartSec;
	private static float m_fEnemyMoveDownEndSec;
	private static float m_fEnemyMoveUpEndSec;
	private static float m_fEnemyHitGroundEndSec;
	private static float m_fEnemyHitDamageEndSec;
	private static float m_fBGMoveStartSec;
	private static float m_fBGMoveEndSec;
	
	/// <summary>
	/// Set once the landing effects have fired, so they run only on the first frame of the impact
	/// window.
	/// </summary>
	private static bool m_bFXFallDownPlayDone;
	
	/// <summary>
	/// The target's local position at Init time. The down and up moves are offsets from this
	/// position.
	/// </summary>
	private static Vector2 m_posTargetZenmaroidStart;
	
	
	/// <summary>
	/// Must be called before Do. Throughout, the target is QuestCommon.m_iTargetZenmaroidIdx[1] on
	/// the enemy side.
	/// </summary>
	public static void Init()
	{
		// Init Param
		BackupZenmaroidStartPos();
		
		// Calc
		m_fEnemyMoveDownStartSec = QuestCommon.m_fTimerSec;
		// With the timer at 5.0, the target dips 5.0–5.2, rises 5.2–6.0, falls 6.0–6.1 and shakes
		// on impact 6.1–6.6. The background moves back 5.2–6.0.
		m_fEnemyMoveDownEndSec = QuestCommon.m_fTimerSec + 0.2f;
		m_fEnemyMoveUpEndSec = QuestCommon.m_fTimerSec + 1.0f;
		m_fEnemyHitGroundEndSec = QuestCommon.m_fTimerSec + 1.1f;
		m_fEnemyHitDamageEndSec = QuestCommon.m_fTimerSec + 1.6f;
		m_fBGMoveStartSec = QuestCommon.m_fTimerSec + 0.2f;
		m_fBGMoveEndSec = QuestCommon.m_fTimerSec + 1.0f;
		
		// Effect
		QuestFX.goLaunchUpBase.transform.position = QuestObj.goZenmaroid[(int)SIDE.ENEMY, QuestCommon.m_iTargetZenmaroidIdx[1]].transform.position;
		ManagerSFX.Play(DataSFX.content.s09_jumpStart);
		// Cleared so the landing effects can fire again for this fall.
		m_bFXFallDownPlayDone = false;
		
	}
	
	
	public static Q_GAME_STATE_RET Do()
	{
		Q_GAME_STATE_RET enReturn = Q_GAME_STATE_RET.CONTINUE;
		// bFallDown is set by the last branch of the target chain and bFallDownBG by the last
		// branch of the background chain. Each chain is an else-if ladder, so at most one branch
		// of each runs per frame.
		bool bFallDown = false;
		bool bFallDownBG = false;
		
		float fPercent;
		
		// 敵ジャンプ下へ移動
		if(QuestTimer.IsBetween(m_fEnemyMoveDownStartSec, m_fEnemyMoveDownEndSec))
		{
			// 敵移動
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fEnemyMoveDownStartSec, m_fEnemyMoveDownEndSec, oCommon.ACCEL.NONE, 0);
			// Moves the target from its stored position to 200 units below it.
			oCommon.MoveObject(QuestObj.goZenmaroidBase[(int)SIDE.ENEMY, QuestCommon.m_iTargetZenmaroidIdx[1]], fPercent, m_posTargetZenmaroidStart.x, m_posTargetZenmaroidStart.y, m_posTargetZenmaroidStart.x, m_posTargetZenmaroidStart.y - 200);
			
			// ステータス類移動
			QuestCommon.SetZenmaroidStatusPos();
		}
		
		// 敵ジャンプ上へ移動
		else if(QuestTimer.IsBetween(m_fEnemyMoveDownEndSec, m_fEnemyMoveUpEndSec))
		{
			// 敵移動
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fEnemyMoveDownEndSec, m_fEnemyMoveUpEndSec, oCommon.ACCEL.REDUCE, 1);
			// Moves from 200 below to 400 above the stored position, with REDUCE easing.
			oCommon.MoveObject(QuestObj.goZenmaroidBase[(int)SIDE.ENEMY, QuestCommon.m_iTargetZenmaroidIdx[1]], fPercent, m_posTargetZenmaroidStart.x, m_posTargetZenmaroidStart.y - 200, m_posTargetZenmaroidStart.x, m_posTargetZenmaroidStart.y + 400);
			
			// ステータス類移動
			QuestCommon.SetZenmaroidStatusPos();
		}
		
		// 敵落下移動
		else if(QuestTimer.IsBetween(m_fEnemyMoveUpEndSec, m_fEnemyHitGroundEndSec))
		{
			// 敵移動
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fEnemyMoveUpEndSec, m_fEnemyHitGroundEndSec, oCommon.ACCEL.NONE, 0);
			// Falls from 400 above to the start position kept in QuestShowLaunchUp, which may
			// differ from the position stored at Init.
			oCommon.MoveObject(QuestObj.goZenmaroidBase[(int)SIDE.ENEMY, QuestCommon.m_iTargetZenmaroidIdx[1]], fPercent, m_posTargetZenmaroidStart.x, m_posTargetZenmaroidStart.y + 400, QuestShowLaunchUp.m_posZenmaroidStart[1, QuestCommon.m_iTargetZenmaroidIdx[1]].x, QuestShowLaunchUp.m_posZenmaroidStart[1, QuestCommon.m_iTargetZenmaroidIdx[1]].y);
			
			// ステータス類移動
			QuestCommon.SetZenmaroidStatusPos();
		}
		// 地面ダメージ
		else if(QuestTimer.IsBetween(m_fEnemyHitGroundEndSec, m_fEnemyHitDamageEndSec))
		{
			// エフェクトスタート
			if(!m_bFXFallDownPlayDone)
			{
				// The landing runs one time: the target is snapped to that start position, its
				// shadow is turned on, the sound plays, its rotation is reset and the impact
				// effect is placed on it.
				m_bFXFallDownPlayDone = true;
				
				// 敵位置修正
				oCommon.SetObjectPos(QuestObj.goZenmaroidBase[(int)SIDE.ENEMY, QuestCommon.m_iTargetZenmaroidIdx[1]], QuestShowLaunchUp.m_posZenmaroidStart[1, QuestCommon.m_iTargetZenmaroidIdx[1]].x, QuestShowLaunchUp.m_posZenmaroidStart[1, QuestCommon.m_iTargetZenmaroidIdx[1]].y);
				// ステータス類移動
				QuestCommon.SetZenmaroidStatusPos();
				
				// 影ON
				QuestObj.goZenmaroidShadow[1, QuestCommon.m_iTargetZenmaroidIdx[1]].SetActive(true);
				
				// SE
				ManagerSFX.Play(DataSFX.content.s15_airAssaultDown);
				
				// 回転を戻す
				oCommon.SetObjectRotation(QuestObj.goZenmaroid[(int)SIDE.ENEMY, QuestCommon.m_iTargetZenmaroidIdx[1]], 0, 0, 0);
				
				// 着弾エフェクト
				QuestFX.goLaunchUpBase.transform.position = QuestObj.goZenmaroid[(int)SIDE.ENEMY, QuestCommon.m_iTargetZenmaroidIdx[1]].transform.position;
				
				QuestFX.Activate(QuestFX.goLaunchUpFall, true);
				
				
			}
			// 地面が揺れる
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fEnemyHitGroundEndSec, m_fEnemyHitDamageEndSec, oCommon.ACCEL.NONE, 1);
			// The target and the ground shake from 10 down to 0 over 0.5 s. The background chain
			// also shakes the ground in this window.
			QuestShowShake.Do(QuestObj.goZenmaroid[1, QuestCommon.m_iTargetZenmaroidIdx[1]], -(int)((1f - fPercent) * 10f), (int)((1f - fPercent) * 10f), -(int)((1f - fPercent) * 10f), (int)((1f - fPercent) * 10f));
			QuestShowShake.Do(QuestObj.goBGGroundBase, -(int)((1f - fPercent) * 10f), (int)((1f - fPercent) * 10f), -(int)((1f - fPercent) * 10f), (int)((1f - fPercent) * 10f));
		}
		else if(QuestTimer.IsBetween(m_fEnemyHitDamageEndSec))
		{
			// Runs on every frame from 1.6 s on, so stopping the shake and the effect is repeated
			// each time.
			QuestShowShake.End(QuestObj.goZenmaroid[(int)SIDE.ENEMY, QuestCommon.m_iTargetZenmaroidIdx[1]]);
			
			// 着弾エフェクト停止
			QuestFX.Activate(QuestFX.goLaunchUpFall, false);
			
			bFallDown = true;
		}
		
		// 背景 落下へ移動
		if(QuestTimer.IsBetween(m_fBGMoveStartSec, m_fBGMoveEndSec))
		{
			// 戻りエフェクトスタート
			if(!QuestFX.goLaunchUpJumpAir.activeSelf)
			{
				// The activeSelf check means the rotation is set and the effect started only once,
				// at the start of the background window.
				oCommon.SetObjectRotation(QuestFX.goLaunchUpJumpAir, -90, 180, 0);
				QuestFX.Activate(QuestFX.goLaunchUpJumpAir, true);
			}
			
			// 空移動
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fBGMoveStartSec, m_fBGMoveEndSec, oCommon.ACCEL.NONE, 1);
			// The sky and the ground move from the offset for the current launch level to the
			// offset for level 0.
			oCommon.MoveObject(QuestObj.goBGSkyBase, fPercent, QuestObj.posBGSkyBase.x, QuestObj.posBGSkyBase.y + QuestShowLaunchUp.m_fBGSkyAddY[QuestCommon.m_iLaunchLevelNow], QuestObj.posBGSkyBase.x, QuestObj.posBGSkyBase.y + QuestShowLaunchUp.m_fBGSkyAddY[0]);
			// 地面移動
			oCommon.MoveObject(QuestObj.goBGGroundBase, fPercent, QuestObj.posBGGroundBase.x, QuestObj.posBGGroundBase.y + QuestShowLaunchUp.m_fBGGroundAddY[QuestCommon.m_iLaunchLevelNow], QuestObj.posBGGroundBase.x, QuestObj.posBGGroundBase.y + QuestShowLaunchUp.m_fBGGroundAddY[0]);
			// ゼンマロイド移動
			for(int iSide = 0; iSide < 2; iSide ++)
			{
				for(int i = 0; i < QuestShowLaunchUp.m_iAliveRegularList[iSide].Count; i ++)
				{
					int iZenmaroidIdx = QuestShowLaunchUp.m_iAliveRegularList[iSide][i];
					// Every alive unit of ours, and every alive enemy except the target, moves
					// down by the current level's ground offset back to its start. The target is
					// left to the other chain, but its status position is still updated.
					if(iSide == (int)SIDE.OUR
					   || iZenmaroidIdx != QuestCommon.m_iTargetZenmaroidIdx[1])
					{
						oCommon.MoveObject(QuestObj.goZenmaroidBase[iSide, iZenmaroidIdx], fPercent, QuestShowLaunchUp.m_posZenmaroidStart[iSide, iZenmaroidIdx].x, QuestShowLaunchUp.m_posZenmaroidStart[iSide, iZenmaroidIdx].y + QuestShowLaunchUp.m_fBGGroundAddY[QuestCommon.m_iLaunchLevelNow], QuestShowLaunchUp.m_posZenmaroidStart[iSide, iZenmaroidIdx].x, QuestShowLaunchUp.m_posZenmaroidStart[iSide, iZenmaroidIdx].y);
					}
					// ステータス類移動
					QuestCommon.SetZenmaroidStatusPos(iSide, iZenmaroidIdx);
				}
			}
		}
		else if(QuestTimer.IsBetween(m_fBGMoveEndSec, m_fEnemyHitGroundEndSec))
		{
			// 空位置修正
			oCommon.SetObjectPos(QuestObj.goBGSkyBase, QuestObj.posBGSkyBase.x, QuestObj.posBGSkyBase.y);
			// 地面位置修正
			oCommon.SetObjectPos(QuestObj.goBGGroundBase, QuestObj.posBGGroundBase.x, QuestObj.posBGGroundBase.y);
			// ゼンマロイド位置修正
			for(int iSide = 0; iSide < 2; iSide ++)
			{
				// From 1.0 to 1.1 s the sky and ground are at their base positions and the other
				// units sit exactly at their start, which removes any gap left by the last frame
				// of the move. The jump-air effect is then turned off.
				for(int i = 0; i < QuestShowLaunchUp.m_iAliveRegularList[iSide].Count; i ++)
				{
					int iZenmaroidIdx = QuestShowLaunchUp.m_iAliveRegularList[iSide][i];
					if(iSide == (int)SIDE.OUR
					   || iZenmaroidIdx != QuestCommon.m_iTargetZenmaroidIdx[1])
					{
						oCommon.SetObjectPos(QuestObj.goZenmaroidBase[iSide, iZenmaroidIdx], QuestShowLaunchUp.m_posZenmaroidStart[iSide, iZenmaroidIdx].x, QuestShowLaunchUp.m_posZenmaroidStart[iSide, iZenmaroidIdx].y);
					}
				}
			}
			
			// エフェクト停止
			QuestFX.Activate(QuestFX.goLaunchUpJumpAir, false);
		}
		
		// 地面揺れる
		else if(QuestTimer.IsBetween(m_fEnemyHitGroundEndSec, m_fEnemyHitDamageEndSec))
		{
			// 地面が揺れる
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fEnemyHitGroundEndSec, m_fEnemyHitDamageEndSec, oCommon.ACCEL.NONE, 1);
			// Same shake as the target chain's ground shake, from 10 down to 0 over the impact
			// window.
			QuestShowShake.Do(QuestObj.goBGGroundBase, -(int)((1f - fPercent) * 10f), (int)((1f - fPercent) * 10f), -(int)((1f - fPercent) * 10f), (int)((1f - fPercent) * 10f));
		}
		else if(QuestTimer.IsBetween(m_fEnemyHitDamageEndSec))
		{
			QuestShowShake.End(QuestObj.goBGGroundBase);
			
			bFallDownBG = true;
		}
		
		// Both flags can be true only on a frame where both chains are past the impact window.
		if(bFallDown
		   && bFallDownBG)
		{
			// 打ち上げレベルをリセット
			QuestCommon.m_iLaunchLevelNow = 0;
			
			// ジャンプエフェクトを止める
			QuestFX.Activate(QuestFX.goLaunchUpJumpAir, false);
			
			// 次へ
			enReturn = Q_GAME_STATE_RET.NEXT;
		}
		
		return enReturn;
		
	}
	
	
	private static void BackupZenmaroidStartPos()
	{
		// localPosition is a Vector3 and is stored in the Vector2 field, which keeps only x and y.
		m_posTargetZenmaroidStart = QuestObj.goZenmaroidBase[(int)SIDE.ENEMY, QuestCommon.m_iTargetZenmaroidIdx[1]].transform.localPosition;
	}
}
