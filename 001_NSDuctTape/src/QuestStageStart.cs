/*
 * Sets up side 1 for a new stage, then loads the image of each of the stage's enemies one at a
 * time. Init puts side 1's bases back at their initial positions and rebuilds its order list. It
 * shows only as many bases as there are enemies, refreshes the stage display, resets the turn to 0
 * and resets the loading cursor. Do is then called repeatedly as a two-state poll over that cursor
 * and returns NEXT once the last enemy's image reports set.
 */
using UnityEngine;

public class QuestStageStart
{
    private enum STATE
    {
        NOTYET,
        DOING,
    }

    /// <summary>
    /// Cursor over the stage's enemies for Do's image loading; Init resets it to 0 and Do
    /// increments it after each image is set.
    /// </summary>
    private static int m_iZenmaroidIdx;
    /// <summary>
    /// NOTYET means the image request for the cursor has not been issued yet; DOING means it has
    /// been issued and Do is polling for it.
    /// </summary>
    private static STATE m_sState;

    public static void Init()
    {
        // 全滅した場合のために
        for (int order = 0; order < QuestObj.posZenmaroidBase.GetLength(1); order++)
        {
            // Copies slot positions from posZenmaroidBaseInit, so bases moved by earlier swaps
            // start this stage in their home slots.
            QuestObj.posZenmaroidBase[1, order] = QuestObj.posZenmaroidBaseInit[1, order];
        }
        QuestCommon.m_bEnemyCornered = false;
        QuestCommon.m_iZenmaroidOrderList[1].Clear();
        for (int zenmaroidIdx = 0; zenmaroidIdx < QuestData.stages[QuestCommon.m_iStage].enemies.Count; zenmaroidIdx++)
        {
            // The order list becomes the identity, with slot k holding enemy k; three enemies give
            // [0,1,2].
            QuestCommon.m_iZenmaroidOrderList[1].Add(zenmaroidIdx);
            QuestCommon.DrawHP(1, zenmaroidIdx, 1.0f);
			for (int armIdx = 0; armIdx < 3; armIdx++)
            {
                // m_bEnemyCornered was cleared just above, so every arm is advanced with the
                // not-cornered setting.
                QuestSkill.AddArmPrepareCount(1, zenmaroidIdx, armIdx, QuestCommon.m_bEnemyCornered);
            }
        }
		for (int side = 0; side < QuestCommon.m_iTargetZenmaroidIdx.Length; side++)
		{
			QuestCommon.m_iTargetZenmaroidIdx[side] = -1;
		}
        QuestSkill.BulletsExtend(1, 0);
		QuestObj.goZenmaroidSide[1].SetActive(true);
        oCommon.HideObject(QuestObj.goZenmaroidSide[1]);
        oCommon.HideObject(QuestObj.goArms);
        oCommon.HideObject(QuestObj.goSight);
        QuestCommon.EnableBtn(QuestObj.goBtnMenu, true);
        QuestCommon.EnableBtn(QuestObj.goBtnStart, false);
        QuestCommon.EnableLimitBreakBtn(false);
        for (int zenmaroidOrder = 0; zenmaroidOrder < 6; zenmaroidOrder++)
        {
            // Of the 6 slots, only those below the enemy count are shown; with 4 enemies, slots 0
            // to 3 show and slots 4 and 5 hide.
            if (zenmaroidOrder < QuestData.stages[QuestCommon.m_iStage].enemies.Count)
            {
                QuestCommon.ShowZenmaroidBase(1, zenmaroidOrder, true);
            }
            else
            {
                QuestCommon.ShowZenmaroidBase(1, zenmaroidOrder, false);
            }
            oCommon.SetObjectPos(QuestObj.goZenmaroidBase[1, zenmaroidOrder], QuestObj.posZenmaroidBase[1, zenmaroidOrder].x, QuestObj.posZenmaroidBase[1, zenmaroidOrder].y);
        }
        QuestCommon.SetZenmaroidDepth(1);

        // The stage number is shown one-based, so m_iStage 0 displays 1.
        QuestUISpriteNumber.Set(QuestObj.goStageNum, QuestCommon.m_iStage + 1);
        QuestUISpriteNumber.Clear(QuestObj.goTurnNum);

        string sLog = string.Empty;
        for (int iHero = 0; iHero < QuestData.heroes.Count; iHero++)
        {
            for (int iArm = 0; iArm < QuestData.heroes[iHero].arms.Count; iArm++)
            {
                Q_ZENMAROID_ARM arm = QuestCommon.GetZenmaroidArm(0, iHero, iArm);
                sLog += "arm[" + iHero + "," + iArm + "]=" + arm.type + "(" + arm.shots + ")\n";
            }
        }

        m_iZenmaroidIdx = 0;
        m_sState = STATE.NOTYET;
        QuestBattleCommon.DicedeFirstAttackSide();
        // The turn counter restarts here; QuestTurnStart displays it plus one.
        QuestCommon.m_iTurn = 0;
    }

    public static Q_GAME_STATE_RET Do()
    {
        Q_GAME_STATE_RET result = Q_GAME_STATE_RET.CONTINUE;

        switch (m_sState)
        {
        case STATE.NOTYET:
            QuestCommon.SetZenmaroidImage(1, m_iZenmaroidIdx);
            m_sState = STATE.DOING;
            break;

        case STATE.DOING:
            // Until the image reports set, the state stays DOING and the same index is polled on
            // the next call. With 2 enemies the cursor goes 0, 1, 2, and 2 reaching the count
            // returns NEXT.
            if (QuestCommon.IsZenmaroidImageSet(1, m_iZenmaroidIdx))
            {
                m_sState = STATE.NOTYET;
                m_iZenmaroidIdx++;
                if (m_iZenmaroidIdx >= QuestData.stages[QuestCommon.m_iStage].enemies.Count)
                {
                    result = Q_GAME_STATE_RET.NEXT;
                }
            }
            break;
        }
        return result;
    }
}
