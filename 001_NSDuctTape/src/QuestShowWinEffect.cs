/*
 * Plays the quest-clear banner. Init schedules a 4-second timeline from the current timer,
 * disables the menu and start buttons, stops the music and plays the clear sound and voice. Do
 * then runs every frame until it returns NEXT.
 */
using UnityEngine;

public class QuestShowWinEffect
{
    private static float m_fStartSec, m_fScaleEndSec;
    private static float m_fFlashStartSec, m_fFlashEndSec;
    private static float m_fEndSec;
    private static bool m_bLoadResultDone;

    public static void Init()
    {
        oCommon.SetUISprite(QuestObj.goMessage, "quest_clear"); oCommon.SetUISprite(QuestObj.goMessageFlash, "quest_clear_flash");
        oCommon.SetUISpriteColor(QuestObj.goMessageFlash, 1f, 1f, 1f, 1f);
        oCommon.SetObjectScale(QuestObj.goMessage, 1f, 1f);
        // Example timeline starting at timer 20: the banner scales from 20 to 21, holds, the flash
        // fades from 22 to 23, and everything ends at 24.
        m_fStartSec = QuestCommon.m_fTimerSec; m_fScaleEndSec = QuestCommon.m_fTimerSec + 1f;
        m_fFlashStartSec = QuestCommon.m_fTimerSec + 2f;
        m_fFlashEndSec = QuestCommon.m_fTimerSec + 3f;
        m_fEndSec = QuestCommon.m_fTimerSec + 4f; 

        QuestCommon.EnableBtn(QuestObj.goBtnMenu, false);
        QuestCommon.EnableBtn(QuestObj.goBtnStart, false);

        ManagerBGM.Stop();
        ManagerSFX.Play(DataSFX.content.j02_clear);
        ManagerVoice.Play(QuestCommon.m_contentClearVoice);

        m_bLoadResultDone = false;
    }

    public static Q_GAME_STATE_RET Do()
    {
        float fPercent;
        Q_GAME_STATE_RET ret = Q_GAME_STATE_RET.CONTINUE;

        if (QuestTimer.IsBetween(m_fStartSec, m_fScaleEndSec))
        {
            QuestObj.goMessage.SetActive(true);
            fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fStartSec, m_fScaleEndSec, oCommon.ACCEL.REDUCE, 2);
            // The scale eases from 5 down to 1; at fPercent 0.5 it is 5 - 4 * 0.5 = 3.
            oCommon.SetObjectScale(QuestObj.goMessage, 5f - 4f * fPercent, 5f - 4f * fPercent);
        }
        else if (QuestTimer.IsBetween(m_fScaleEndSec))
        {
            QuestObj.goMessage.SetActive(true);
            oCommon.SetObjectScale(QuestObj.goMessage, 1f, 1f);
        }
        if (QuestTimer.IsBetween(m_fFlashStartSec, m_fFlashEndSec))
        {
            QuestObj.goMessageFlash.SetActive(true);
            fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fFlashStartSec, m_fFlashEndSec, oCommon.ACCEL.GAIN, 2);
            oCommon.SetUISpriteColor(QuestObj.goMessageFlash, 1f, 1f, 1f, 1f - fPercent);
        }
        else if (QuestTimer.IsBetween(m_fFlashEndSec))
        {
            QuestObj.goMessageFlash.SetActive(false);
            // Init3_Result runs once, on the first frame after the flash ends, one second before
            // the banner is hidden.
            if (!m_bLoadResultDone) { m_bLoadResultDone = true; QuestObj.Init3_Result(); }
       }

        // This check is independent of the branches above, so at the end the banner is hidden in
        // the same frame it was set active.
        if (QuestTimer.IsBetween(m_fEndSec))
        {
            QuestObj.goMessage.SetActive(false);
            QuestObj.goMessageFlash.SetActive(false);
            ret = Q_GAME_STATE_RET.NEXT;
        }

        return ret;
    }
}
