/*
 * Shows the prizes earned between stages. Init advances the turn counters and returns WIN after
 * the last stage. When the finished stage has no prizes, Init advances the stage and returns NEXT.
 * Otherwise it tallies the prizes, lays out the coin and card rows, and schedules a 2-second
 * timeline. Do then dims the screen, slides the rows in, holds, fades them out and lifts the
 * dimming. It returns NEXT when the timeline ends or on a left click, which also advances
 * m_iStage. Static fields carry the layout and timings from Init to Do.
 */
using UnityEngine;

public class QuestStageEnd
{
    /// <summary>
    /// Timeline instants in seconds of QuestCommon.m_fTimerSec; Init sets them and Do tests them
    /// through QuestTimer.IsBetween.
    /// </summary>
    private static float m_fAppearDarkStartSec = 0, m_fAppearDarkEndSec;
    private static float m_fAppearCoinStartSec, m_fAppearCoinEndSec;
    private static float m_fAppearCardStartSec, m_fAppearCardEndSec;
    private static float m_fDisappearCoinStartSec, m_fDisappearCoinEndSec;
    private static float m_fDisappearCardStartSec, m_fDisappearCardEndSec;
    private static float m_fDisappearDarkStartSec, m_fDisappearDarkEndSec;
    /// <summary>
    /// m_iCoinNum holds the summed gold amount and m_iCardNum the count of non-gold prizes; a value
    /// of zero hides that row.
    /// </summary>
    private static int m_iCoinNum, m_iCardNum;
    private static int[] m_iCardRarity;
    /// <summary>
    /// Resting position of the card row, which is the end point of its slide-in.
    /// </summary>
    private static Vector2 m_posIntervalPrizeCardBase;
    /// <summary>
    /// One-shot guards so each particle effect and the coin sound start once per prize screen.
    /// </summary>
    private static bool m_bCoinParticleDone, m_bCardParticleDone;

    public static Q_GAME_STATE_RET Init()
    {
        Q_GAME_STATE_RET ret = Q_GAME_STATE_RET.CONTINUE;
        QuestCommon.m_iTurn++;
        QuestCommon.m_iTotalTurn++;
        // Reaching the last stage index yields WIN without showing a prize screen for that stage.
        if (QuestCommon.m_iStage >= QuestData.stages.Count - 1) { ret = Q_GAME_STATE_RET.WIN; }
        else if(QuestData.stages[QuestCommon.m_iStage].prizes.Count > 0){

            // 0.5秒で明るさマクス
            m_fAppearDarkStartSec = QuestCommon.m_fTimerSec; m_fAppearDarkEndSec = QuestCommon.m_fTimerSec + 0.5f;
            // 0.5秒で報酬がfadein
            m_fAppearCoinStartSec = QuestCommon.m_fTimerSec; m_fAppearCoinEndSec = QuestCommon.m_fTimerSec + 0.5f;
            // Worked timeline from timer 10: the dimming and both slide-ins run from 10 to 10.5,
            // everything holds until 11.5, and the prizes fade while the dimming lifts from 11.5
            // to 12.
            m_fAppearCardStartSec = QuestCommon.m_fTimerSec; m_fAppearCardEndSec = QuestCommon.m_fTimerSec + 0.5f;
            // 0.5秒静止
            // 0.5秒で報酬がfadeout
            m_fDisappearCoinStartSec = QuestCommon.m_fTimerSec + 1.5f; m_fDisappearCoinEndSec = QuestCommon.m_fTimerSec + 2f;
            m_fDisappearCardStartSec = QuestCommon.m_fTimerSec + 1.5f; m_fDisappearCardEndSec = QuestCommon.m_fTimerSec + 2f;
            // 0.5秒で明るさ元に戻す
            m_fDisappearDarkStartSec = QuestCommon.m_fTimerSec + 1.5f; m_fDisappearDarkEndSec = QuestCommon.m_fTimerSec + 2f;

            // intervalprize base表示
            QuestObj.goIntervalPrizeBase.SetActive(true);

            m_iCoinNum = 1000; m_iCardNum = 12;
            m_iCardRarity = new int[m_iCardNum];
            
            // Each gold prize adds its rarity value as a coin amount, and every other prize counts
            // as one card; for example, gold 500, gold 300 and two units give 800 coins and 2
            // cards.
            m_iCoinNum = 0; m_iCardNum = 0;
            for (int i = 0; i < QuestData.stages[QuestCommon.m_iStage].prizes.Count; i++)
            {
                if (QuestData.stages[QuestCommon.m_iStage].prizes[i]._class == Q_PRIZE.CLASS.gold)
                {
                    m_iCoinNum += (int)QuestData.stages[QuestCommon.m_iStage].prizes[i].rarity;
                }
                else { m_iCardNum++; }
            }

            // iCoinNumが0のときは表示しない
            if (m_iCoinNum > 0)
            {
                QuestObj.goIntervalPrizeCoinBase.SetActive(true);
                // Formats with group separators, so 1500 shows as x1,500 under a culture that
                // groups with commas.
                oCommon.SetUILabelText(QuestObj.goIntervalPrizeCoinNum, "x" + string.Format("{0:#,##0}", m_iCoinNum));
                // When cards are also present, the coin row moves up to y 80 and the cards sit at
                // y -80; a row shown alone centres at y 0.
                oCommon.SetObjectPos(QuestObj.goIntervalPrizeCoinBase, 0f, m_iCardNum > 0 ? 80f : 0f);
            }
            else
            {
                QuestObj.goIntervalPrizeCoinBase.SetActive(false);
            }

            // カード報酬
            if(m_iCardNum > 0)
            {
                // Reallocated to the card count; only unit-class prizes fill it, and each one sets
                // its card sprite from its rarity.
                m_iCardRarity = new int[m_iCardNum];
                int count = 0;
                for(int i = 0; i < QuestData.stages[QuestCommon.m_iStage].prizes.Count; ++i)
                {
                    if(QuestData.stages[QuestCommon.m_iStage].prizes[i]._class == Q_PRIZE.CLASS.unit)
                    {
                        m_iCardRarity[count] = (int)QuestData.stages[QuestCommon.m_iStage].prizes[i].rarity;
                        oCommon.SetUISprite(QuestObj.goIntervalPrizeCard[count], "card0_" + m_iCardRarity[count]);
                        ++count;
                    }
                }
                // Shifts a short row right: 1 card gives x 200, 3 cards give 120, 5 give 40, and 6
                // or more give 0.
                float fAdjustX = m_iCardNum < 6 ? 200f - 40f * (m_iCardNum-1) : 0f;
                QuestObj.goIntervalPrizeCardBase.SetActive(true);
                m_posIntervalPrizeCardBase = m_iCoinNum > 0 ? new Vector2(0f+fAdjustX, -80f) : new Vector2(0f+fAdjustX, 0f);

            }
            else
            {
                QuestObj.goIntervalPrizeCardBase.SetActive(false);
            }

            // 初期状態は未表示
            QuestObj.goIntervalPrizeCoinIcon.SetActive(false);
            // The coin objects, 12 card slots and the dark overlay all start hidden; Do reveals
            // them as their windows begin.
            QuestObj.goIntervalPrizeCoinNum.SetActive(false);
            for(int i = 0; i < 12; ++i)
            {
                QuestObj.goIntervalPrizeCard[i].SetActive(false);
            }
            QuestObj.goIntervalPrizeDark.SetActive(false);

            m_bCoinParticleDone = false;
            m_bCardParticleDone = false;
        }
        else
        {
            // No prizes: the stage index advances here, since Init returns NEXT instead of
            // CONTINUE.
            QuestCommon.m_iStage++;
            ret = Q_GAME_STATE_RET.NEXT;
        }

        return ret;
    }
    public static Q_GAME_STATE_RET Do()
    {
        Q_GAME_STATE_RET ret = Q_GAME_STATE_RET.CONTINUE;
        float fPercent;
        
        // 報酬表示画面を暗くする
        if (QuestTimer.IsBetween(m_fAppearDarkStartSec, m_fAppearDarkEndSec))
        {
            // The dark overlay's alpha rises linearly to 0.5 (0.25 at the window midpoint), holds,
            // then falls back; when it finishes, Do returns NEXT.
            QuestObj.goIntervalPrizeDark.SetActive(true);
            fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fAppearDarkStartSec, m_fAppearDarkEndSec, oCommon.ACCEL.NONE, 0);
            oCommon.SetUISpriteColor(QuestObj.goIntervalPrizeDark, 0f, 0f, 0f, 0.5f * fPercent);
        }
        else if (QuestTimer.IsBetween(m_fAppearDarkEndSec, m_fDisappearDarkStartSec))
        {
            QuestObj.goIntervalPrizeDark.SetActive(true);
            oCommon.SetUISpriteColor(QuestObj.goIntervalPrizeDark, 0f, 0f, 0f, 0.5f);
        }
        else if (QuestTimer.IsBetween(m_fDisappearDarkStartSec, m_fDisappearDarkEndSec))
        {
            QuestObj.goIntervalPrizeDark.SetActive(true);
            fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fDisappearDarkStartSec, m_fDisappearDarkEndSec, oCommon.ACCEL.NONE, 0);
            oCommon.SetUISpriteColor(QuestObj.goIntervalPrizeDark, 0f, 0f, 0f, 0.5f * (1.0f-fPercent));
        }
        else if (QuestTimer.IsBetween(m_fDisappearDarkEndSec))
        {
            QuestObj.goIntervalPrizeDark.SetActive(false);
            ret = Q_GAME_STATE_RET.NEXT;
        }

        // コイン報酬を見せる
        if (m_iCoinNum > 0)
        {
            // コインのフェードイン
            if (QuestTimer.IsBetween(m_fAppearCoinStartSec, m_fAppearCoinEndSec))
            {
                // The coin branch runs before the card branch within a frame, so the coin branch
                // sets its guard first and is the one that plays the sound.
                if(!m_bCoinParticleDone)
                {
                    m_bCoinParticleDone = true;
                    QuestFX.Activate(QuestFX.goIntervalPrizeCoinParticle, true);

                    // The coin sound plays once, from whichever particle fires first. Since both
                    // disappear start times are equal, the second one stays silent.
                    if(m_fDisappearCoinStartSec != m_fDisappearCardStartSec || !m_bCardParticleDone)
                    {
                        ManagerSFX.Play(DataSFX.content.s03_coin);
                    }
                }

                fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fAppearCoinStartSec, m_fAppearCoinEndSec, oCommon.ACCEL.REDUCE, 2);
                QuestObj.goIntervalPrizeCoinIcon.SetActive(true);
                QuestObj.goIntervalPrizeCoinNum.SetActive(true);
                oCommon.SetUISpriteColor(QuestObj.goIntervalPrizeCoinIcon, 1f, 1f, 1f, 1f);
                oCommon.SetUILabelColor(QuestObj.goIntervalPrizeCoinNum, 1f, 1f, 1f, 1f);

                // The icon slides from y -40 to 0 at x -40, and the amount label from y -44 to -4
                // at x 0; these end points match the positions the hold branch sets.
                oCommon.MoveObject(QuestObj.goIntervalPrizeCoinIcon, fPercent, -40f, -40f, -40f, 0f);
                oCommon.MoveObject(QuestObj.goIntervalPrizeCoinNum, fPercent, 0f, -40f - 4f, 0f, -4f);
            }
            // 静止
            else if (QuestTimer.IsBetween(m_fAppearCoinEndSec, m_fDisappearCoinStartSec))
            {
                oCommon.SetObjectPos(QuestObj.goIntervalPrizeCoinIcon, -40f, 0f);
                oCommon.SetObjectPos(QuestObj.goIntervalPrizeCoinNum, 0f, -4f);
                QuestObj.goIntervalPrizeCoinIcon.SetActive(true);
                QuestObj.goIntervalPrizeCoinNum.SetActive(true);
                oCommon.SetUISpriteColor(QuestObj.goIntervalPrizeCoinIcon, 1f, 1f, 1f, 1f);
                oCommon.SetUILabelColor(QuestObj.goIntervalPrizeCoinNum, 1f, 1f, 1f, 1f);
            }
            // コインのフェードアウト
            else if (QuestTimer.IsBetween(m_fDisappearCoinStartSec, m_fDisappearCoinEndSec))
            { 
                // Coin and card fades are linear, taking alpha from 1 to 0 over 0.5 seconds.
                fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fDisappearCoinStartSec, m_fDisappearCoinEndSec, oCommon.ACCEL.NONE, 0);
                oCommon.SetUISpriteColor(QuestObj.goIntervalPrizeCoinIcon, 1f, 1f, 1f, 1f-fPercent);
                oCommon.SetUILabelColor(QuestObj.goIntervalPrizeCoinNum, 1f, 1f, 1f, 1f-fPercent);
            }
            // コイン消去
            else if (QuestTimer.IsBetween(m_fDisappearCoinEndSec))
            {
                QuestObj.goIntervalPrizeCoinIcon.SetActive(false);
                QuestObj.goIntervalPrizeCoinNum.SetActive(false);
            }
        }

        // カード報酬を見せる
        if (m_iCardNum > 0)
        {
            int i;
            if (QuestTimer.IsBetween(m_fAppearCardStartSec, m_fAppearCardEndSec))
            {
                if(!m_bCardParticleDone)
                {
                    m_bCardParticleDone = true;
                    QuestFX.Activate(QuestFX.goIntervalPrizeCardParticle, true);

                    // With no coins, the card branch plays no sound at all.
                    if(m_iCoinNum > 0)
                    {
                        if(m_fDisappearCoinStartSec != m_fDisappearCardStartSec || !m_bCoinParticleDone)
                        {
                            ManagerSFX.Play(DataSFX.content.s03_coin);
                        } 
                    }
                }

                fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fAppearCardStartSec, m_fAppearCardEndSec, oCommon.ACCEL.REDUCE, 2);
                for (i = 0; i < m_iCardNum; i++)
                {
                    QuestObj.goIntervalPrizeCard[i].SetActive(true);
                    oCommon.SetUISpriteColor(QuestObj.goIntervalPrizeCard[i], 1f, 1f, 1f, 1f);
                }
                // The card row slides up 40 units into the resting position computed by Init.
                oCommon.MoveObject(QuestObj.goIntervalPrizeCardBase, fPercent, m_posIntervalPrizeCardBase.x, m_posIntervalPrizeCardBase.y - 40f, m_posIntervalPrizeCardBase.x, m_posIntervalPrizeCardBase.y);
            }
            // 静止
            else if (QuestTimer.IsBetween(m_fAppearCardEndSec, m_fDisappearCardStartSec))
            {
                for (i = 0; i < m_iCardNum; i++)
                {
                    QuestObj.goIntervalPrizeCard[i].SetActive(true);
                    oCommon.SetUISpriteColor(QuestObj.goIntervalPrizeCard[i], 1f, 1f, 1f, 1f);
                }
                oCommon.SetObjectPos(QuestObj.goIntervalPrizeCardBase, m_posIntervalPrizeCardBase.x, m_posIntervalPrizeCardBase.y);
            }
            // カードフェードアウト
            else if (QuestTimer.IsBetween(m_fDisappearCardStartSec, m_fDisappearCardEndSec))
            {
                fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fDisappearCardStartSec, m_fDisappearCardEndSec, oCommon.ACCEL.NONE, 0);
                for (i = 0; i < m_iCardNum; i++)
                {
                    oCommon.SetUISpriteColor(QuestObj.goIntervalPrizeCard[i], 1f, 1f, 1f, 1f-fPercent);
                }
            }
            // カード消去 
            else if (QuestTimer.IsBetween(m_fDisappearCardEndSec))
            {
                for (i = 0; i < m_iCardNum; i++)
                {
                    QuestObj.goIntervalPrizeCard[i].SetActive(true);
                }
            }
        }
        

        // A left click on any frame ends the screen immediately, skipping the rest of the
        // animation.
        if(Input.GetMouseButtonDown(0)) {
            ret = Q_GAME_STATE_RET.NEXT;
        }

        // 終わり
        if (ret == Q_GAME_STATE_RET.NEXT)
        {
            // m_iStage advances only here, so throughout Init and Do it still indexes the stage
            // that just finished.
            QuestObj.goIntervalPrizeBase.SetActive(false);
            QuestCommon.m_iStage++;
        }

        return ret;
    }
}
