/*
 * Resets per-turn state at the start of each turn. Init refreshes the limit break gauge display
 * and may set m_bEnemyCornered, which stays true once set because it is only tested while false.
 * It hands the attack to m_iFirstAttackSide and clears per-side counters and arm flags. It then
 * normalizes bullet counts of alive units' 3 arms, advances side 1's unfrozen arm prepare counts,
 * and clears per-turn launch, finish, limit break and supporter state. Do does nothing and returns
 * NEXT at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestTurnStart
{
    public static void Init()
    {
        // The gauge value is truncated to int for both the gauge and the number.
        QuestUISpriteGauge.Set(QuestObj.goLimitBreakGauge,(int)QuestCommon.m_fLimitBreakGauge);
        QuestUISpriteNumber.Set(QuestObj.goLimitBreakNum, (int)QuestCommon.m_fLimitBreakGauge);

        if (!QuestCommon.m_bEnemyCornered)
        {
            // On the last stage, turn index 6 (displayed as 7) corners the enemy regardless of
            // durability.
            if ((QuestCommon.m_iStage == QuestData.stages.Count - 1) && (QuestCommon.m_iTurn == 6))
            {
                QuestCommon.m_bEnemyCornered = true;
            }
            else
            {
                float fDurabilityNow, fDurabilityMax;
                QuestCalcCoef.DurabilityNowAndMax(1, 0, out fDurabilityNow, out fDurabilityMax);
                // Otherwise side 1's durability at or below a quarter of its max corners it; with
                // max 400, a current value of 100 qualifies and 101 does not.
                if (fDurabilityNow <= (fDurabilityMax * 0.25f))
                {
                    QuestCommon.m_bEnemyCornered = true;
                }
            }
        }

        QuestCommon.m_iAttackSide = QuestCommon.m_iFirstAttackSide;

        for (int side = 0; side < 2; side++)
        {
            QuestCommon.m_iAttackTurn[side] = 0;
            QuestCommon.m_sSelectedArm[side].Clear();
            QuestCommon.m_iTurnHitNum[side] = 0;
            QuestCommon.m_iTurnComboNum[side] = 0;

            for (int armIdx = 0; armIdx < 6; armIdx++)
            {
                QuestSkill.m_bArmUsed[side, armIdx] = false;
            }

            List<int> aliveIndexList = QuestCommon.GetAliveList(side, true, QuestCommon.CHECK_ORDER.REGULAR);
            for (int j = 0; j < aliveIndexList.Count; j++)
            {
                int zenmaroidIdx = aliveIndexList[j];
                for (int armIdx = 0; armIdx < 3; armIdx++)
                {
                    Q_ZENMAROID_ARM arm = QuestCommon.GetZenmaroidArm(side, zenmaroidIdx, armIdx);
                    // A value of -1 is first refilled from bullets, then 0 becomes -1. With
                    // bullets 3 and bullets_now -1 the result is 3; with bullets 0 it goes -1,
                    // then 0, then back to -1.
                    if (arm.bullets_now == -1)
                    {
                        arm.bullets_now = arm.bullets;
                    }
                    if (arm.bullets_now == 0)
                    {
						// 無限
                        arm.bullets_now = -1;
                    }
                }
            }
		}

        QuestSkill.ClearArmUsed();

        QuestSkill.UpdateBurnupAttackCoef(0);
        QuestSkill.UpdateBurnupAttackCoef(1);

        {
            List<int> aliveIndexList = QuestCommon.GetAliveList(1, true, QuestCommon.CHECK_ORDER.REGULAR);
            for (int j = 0; j < aliveIndexList.Count; j++)
            {
                int zenmaroidIdx = aliveIndexList[j];
                for (int armIdx = 0; armIdx < 3; armIdx++)
                {
                    // Frozen arms are skipped; the others advance using the cornered flag just
                    // decided.
                    if (!QuestSkill.IsArmFreeze(1, zenmaroidIdx, armIdx))
                    {
                        QuestSkill.AddArmPrepareCount(1, zenmaroidIdx, armIdx, QuestCommon.m_bEnemyCornered);
                    }
                }
            }
        }

        QuestCommon.m_iLaunchLevelNow = 0;
        QuestCommon.m_iLaunchedAttackTurnList.Clear();
        QuestCommon.m_bOverCrushNow[0] = false;
        QuestCommon.m_bOverCrushNow[1] = false;
        QuestCommon.m_bFinishShotNow = false;
        QuestCommon.m_eLBState = QuestCommon.LB_STATE.none;
        QuestCommon.m_bSupporterAttackDone = false;

        // The turn is displayed one-based.
        QuestUISpriteNumber.Set(QuestObj.goTurnNum, QuestCommon.m_iTurn + 1);
        // Only the ally-side target is cleared here.
        QuestCommon.m_iTargetZenmaroidIdx[(int)SIDE.ALLY] = -1;
    }

	#region Do
    /// <summary>
    /// All turn-start work happens in Init, so this state finishes immediately.
    /// </summary>
    public static Q_GAME_STATE_RET Do()
    {
        Q_GAME_STATE_RET result = Q_GAME_STATE_RET.NEXT;

        return result;
    }
	#endregion
}
