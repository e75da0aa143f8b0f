/*
 * Plays each side's teaming bonus presentation at the start of a turn. Init reads every side's
 * alive units and teaming coefficient. When a side's coefficient is not 1.0 and its alive set
 * differs from the previous call, Init schedules a 3.75-second timeline for that side and returns
 * CONTINUE. Do then advances the current side through Do(int) every frame: the units flash white,
 * an icon with the teaming name pops up, durability is recalculated, HP is redrawn, and the icon
 * shrinks away. All state is static and shared between calls, so Init must run before Do.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestShowTeaming
{
    /// <summary>
    /// Per-side phase boundaries, in seconds of QuestCommon.m_fTimerSec and indexed by side 0 or 1;
    /// Init fills them and Do(int) tests them.
    /// </summary>
    private static float[] m_fZenmaroidFlashAppearStartSec = null, m_fZenmaroidFlashAppearEndSec, m_fZenmaroidFlashDisappearStartSec, m_fZenmaroidFlashDisappearEndSec;
    private static float[] m_fIconAppearStartSec, m_fIconAppearEndSec, m_fNameAppearStartSec, m_fIconFlashEndSec, m_fIconPauseEndSec, m_fIconDisappearEndSec;
    private static float m_fEndSec;
    private static string[] m_strTeamingName;
    private static float[] m_fTeamingValue;
    private static int m_iSide;
    /// <summary>
    /// One-shot guards so the rays, sound, durability backup and status update fire once per side
    /// while Do(int) runs every frame.
    /// </summary>
    private static bool m_bNormalAttackIconRaysStartDone, m_bNormalAttackIconRaysStopDone;
    private static List<int>[] m_iAliveList, m_iAliveListPrev;

    public static Q_GAME_STATE_RET Init()
    {
        Q_GAME_STATE_RET ret = Q_GAME_STATE_RET.NEXT;
        // m_strTeamingName doubles as the allocation flag: the first call creates all two-element
        // per-side arrays and lists, and later calls reuse them.
        if (m_strTeamingName == null)
        {
            m_iAliveList = new List<int>[2]; m_iAliveList[0] = new List<int>(); m_iAliveList[1] = new List<int>();
            m_iAliveListPrev = new List<int>[2]; m_iAliveListPrev[0] = new List<int>(); m_iAliveListPrev[1] = new List<int>();
            m_strTeamingName = new string[2];
            m_fTeamingValue = new float[2];
            m_fZenmaroidFlashAppearStartSec = new float[2];
            m_fZenmaroidFlashAppearEndSec = new float[2];
            m_fZenmaroidFlashDisappearStartSec = new float[2];
            m_fZenmaroidFlashDisappearEndSec = new float[2];
            m_fIconAppearStartSec = new float[2];
            m_fIconAppearEndSec = new float[2];
            m_fNameAppearStartSec = new float[2];
            m_fIconFlashEndSec = new float[2];
            m_fIconPauseEndSec = new float[2];
            m_fIconDisappearEndSec = new float[2];
        }
        // On the first turn of the first stage, the previous lists are emptied so the comparison
        // never sees leftovers from an earlier quest.
        if (QuestCommon.m_iStage == 0 && QuestCommon.m_iTurn == 0) { m_iAliveListPrev[0].Clear(); m_iAliveListPrev[1].Clear(); }

        for (int iSide = 0; iSide < 2; iSide++)
        {
            m_iAliveList[iSide] = QuestCommon.GetAliveList(iSide, true, QuestCommon.CHECK_ORDER.REGULAR);
            // Teaming returns the coefficient and writes the display name through the out
            // argument; exactly 1.0 means this side gets no presentation.
            m_fTeamingValue[iSide] = QuestCalcCoef.Teaming(iSide, out m_strTeamingName[iSide]);
        }
        float fAppearStart = -1.0f;
        // A side qualifies only if its coefficient is not 1.0 and its alive list changed since the
        // previous Init; if either side qualifies, the timeline is built.
        if ((m_fTeamingValue[0] != 1.0f && !QuestCommon.IsSameAliveList(m_iAliveList[0], m_iAliveListPrev[0])) || (m_fTeamingValue[1] != 1.0f && !QuestCommon.IsSameAliveList(m_iAliveList[1], m_iAliveListPrev[1])))
        {
            fAppearStart = QuestCommon.m_fTimerSec;
            if (m_fTeamingValue[0] != 1.0f) { m_iSide = 0; } else { m_iSide = 1; }
            for (int iSide = 0; iSide < 2; iSide++)
            {
                if (m_fTeamingValue[iSide] != 1.0f && !QuestCommon.IsSameAliveList(m_iAliveList[iSide], m_iAliveListPrev[iSide]))
                {
                    // Worked timeline with fAppearStart = 10: the white flash rises from 10 to
                    // 10.5, holds until 10.6 and fades until 11.1. The icon scales in from 10.25
                    // to 10.75 and the name shows from 10.75 to 13.25. The icon flash runs from
                    // 10.75 to 11.25, the HP redraw until 13.25, and the shrink until 13.75.
                    m_fZenmaroidFlashAppearStartSec[iSide] = fAppearStart; m_fZenmaroidFlashAppearEndSec[iSide] = fAppearStart + 0.5f;
                    m_fZenmaroidFlashDisappearStartSec[iSide] = fAppearStart + 0.6f; m_fZenmaroidFlashDisappearEndSec[iSide] = fAppearStart + 1.1f;
                    m_fIconAppearStartSec[iSide] = fAppearStart + 0.25f; m_fIconAppearEndSec[iSide] = fAppearStart + 0.75f;
                    m_fNameAppearStartSec[iSide] = fAppearStart + 0.75f;
                    m_fIconFlashEndSec[iSide] = fAppearStart + 1.25f;
                    m_fIconPauseEndSec[iSide] = fAppearStart + 3.25f;
                    m_fIconDisappearEndSec[iSide] = fAppearStart + 3.75f;
                    m_fEndSec = fAppearStart + 3.75f;
                    // Chains the sides: if both qualify, side 1 starts at 13.75 in the example
                    // above, exactly when side 0 ends.
                    fAppearStart = m_fEndSec;
                }
                else
                {
                    UpdateStatus(iSide);
                }
            }
            Start(m_iSide);
            ret = Q_GAME_STATE_RET.CONTINUE;
        }
        else
        {
            UpdateStatus(0);
            UpdateStatus(1);
        }

        // Copies element by element into lists owned by m_iAliveListPrev, so the next Init
        // compares against this turn's contents.
        for (int iSide = 0; iSide < 2; iSide++)
        {
            m_iAliveListPrev[iSide].Clear();
            for (int j = 0; j < m_iAliveList[iSide].Count; j++)
            {
                m_iAliveListPrev[iSide].Add(m_iAliveList[iSide][j]);
            }
        }
        return ret;
    }

    public static Q_GAME_STATE_RET Do()
    {
        Q_GAME_STATE_RET ret = Q_GAME_STATE_RET.CONTINUE;
        ret = Do(m_iSide);
        if (ret == Q_GAME_STATE_RET.NEXT)
        {
            QuestCommon.DeactivateZenmaroidColorMask(m_iSide);
            // Handover happens only from side 0, and only when side 1's coefficient is not 1.0;
            // otherwise NEXT passes through and the state ends.
            if (m_iSide == 0 && m_fTeamingValue[1] != 1.0f) { m_iSide = 1; Start(m_iSide); ret = Q_GAME_STATE_RET.CONTINUE; }
        }
        return ret;
    }

    public static void Start(int iSide)
    {
        m_bNormalAttackIconRaysStartDone = false;
        m_bNormalAttackIconRaysStopDone = false;
        oCommon.SetUILabelText(QuestObj.goIconTeamingName, m_strTeamingName[iSide]);
        // Order positions 0 to 2 are visited; -1 marks an empty position, which is skipped, and
        // every other unit gets a mask flagged with whether it is alive.
        for (int i = 0; i < 3; i++)
        {
            int iIdx = QuestCommon.GetZenmaroidIdxFromOrder(iSide, i);
            if (iIdx != -1)
            {
                bool bIsAlive = QuestCommon.IsAlive(iSide, iIdx);
                QuestCommon.ActivateZenmaroidColorMask(iSide, iIdx, bIsAlive);
            }
        }
    }

    /// <summary>
    /// Alpha 0 gives a fully transparent white mask and 1 an opaque one, applied to every unit in
    /// the side's alive list.
    /// </summary>
    public static void SetAllZenmaroidWhite(int iSide, float fPercent)
    {
        int iIdx;
        for (int i = 0; i < m_iAliveList[iSide].Count; i++)
        {
            iIdx = m_iAliveList[iSide][i];
            QuestCommon.SetZenmaroidColorMask(iSide, iIdx, new Color(1.0f, 1.0f, 1.0f, fPercent));
        }
    }

    public static Q_GAME_STATE_RET Do(int iSide)
    {
        GameObject goIconTeaming, goIconTeamingName;
        // The icon sits at x 328 for side 0 and mirrored at x -328 otherwise, with the name offset
        // 320 toward the opposite side.
        if (m_iSide == 0)
        {
            goIconTeaming = GameObject.Find("UI Root (2D)").transform.Find("HUD_Horizontal/AnchorCenter/HUD_Center/Anchor/PanelUI/iconNormalAttack").gameObject;
            goIconTeamingName = GameObject.Find("UI Root (2D)").transform.Find("HUD_Horizontal/AnchorCenter/HUD_Center/Anchor/PanelUI/iconNormalAttack/teamingName").gameObject;
            goIconTeaming.transform.localPosition = new Vector3(328f, 167f, 0f);
            goIconTeamingName.transform.localPosition = new Vector3(-320f, 0f, 0f);
        }
        else
        {
            goIconTeaming = GameObject.Find("UI Root (2D)").transform.Find("HUD_Horizontal/AnchorCenter/HUD_Center/Anchor/PanelUI/iconNormalAttack").gameObject;
            goIconTeamingName = GameObject.Find("UI Root (2D)").transform.Find("HUD_Horizontal/AnchorCenter/HUD_Center/Anchor/PanelUI/iconNormalAttack/teamingName").gameObject;
            goIconTeaming.transform.localPosition = new Vector3(-328f, 167f, 0f);
            goIconTeamingName.transform.localPosition = new Vector3(320f, 0f, 0f);
        }

        Q_GAME_STATE_RET ret = Q_GAME_STATE_RET.CONTINUE;
        float fPercent;
        // The flash phases form an else-if chain, so the earliest matching window wins; the final
        // branch leaves the alpha at 0.
        if (QuestTimer.IsBetween(m_fZenmaroidFlashAppearStartSec[iSide], m_fZenmaroidFlashAppearEndSec[iSide]))
        {
            fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fZenmaroidFlashAppearStartSec[iSide], m_fZenmaroidFlashAppearEndSec[iSide], oCommon.ACCEL.GAIN, 2);
            SetAllZenmaroidWhite(iSide, fPercent);
        }
        else if (QuestTimer.IsBetween(m_fZenmaroidFlashAppearEndSec[iSide], m_fZenmaroidFlashDisappearStartSec[iSide]))
        {
            SetAllZenmaroidWhite(iSide, 1.0f);
        }
        else if (QuestTimer.IsBetween(m_fZenmaroidFlashDisappearStartSec[iSide], m_fZenmaroidFlashDisappearEndSec[iSide]))
        {
            fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fZenmaroidFlashDisappearStartSec[iSide], m_fZenmaroidFlashDisappearEndSec[iSide], oCommon.ACCEL.REDUCE, 2);
            SetAllZenmaroidWhite(iSide, 1.0f - fPercent);
        }
        else if (QuestTimer.IsBetween(m_fZenmaroidFlashDisappearEndSec[iSide]))
        {
            SetAllZenmaroidWhite(iSide, 0.0f);
        }

        // The name base stays visible from the name start to the pause end, which is 2.5 seconds
        // in the worked timeline.
        if (QuestTimer.IsBetween(m_fNameAppearStartSec[iSide], m_fIconPauseEndSec[iSide]))
        {
            QuestObj.goIconTeamingNameBase.SetActive(true);
        }
        else
        {
            QuestObj.goIconTeamingNameBase.SetActive(false);
        }

        if (QuestTimer.IsBetween(m_fIconAppearStartSec[iSide], m_fIconAppearEndSec[iSide]))
        {
            QuestObj.goIconTeaming.SetActive(true);
            fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fIconAppearStartSec[iSide], m_fIconAppearEndSec[iSide], oCommon.ACCEL.GAIN, 2);
            oCommon.SetObjectScale(QuestObj.goIconTeaming, 1f, fPercent);
        }
        else if (QuestTimer.IsBetween(m_fIconAppearEndSec[iSide], m_fIconFlashEndSec[iSide]))
        {
            QuestObj.goIconTeaming.SetActive(true);
            if (!m_bNormalAttackIconRaysStartDone)
            {
                m_bNormalAttackIconRaysStartDone = true;
                QuestFX.Activate(QuestFX.goNormalAttackIconRays, true);
                ManagerSFX.Play(DataSFX.content.s13_flash);
            }
            oCommon.SetObjectScale(QuestObj.goIconTeaming, 1f, 1f);
            fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fIconAppearEndSec[iSide], m_fIconFlashEndSec[iSide], oCommon.ACCEL.NONE, 0);
            QuestObj.goIconNormalAttackFlash.SetActive(true);
            // The flash overlay fades linearly from alpha 1 to 0 over 0.5 seconds, for example 0.5
            // at the midpoint.
            oCommon.SetUISpriteColor(QuestObj.goIconNormalAttackFlash, 1f, 1f, 1f, 1f - fPercent);
            oCommon.SetUISpriteColor(QuestObj.goIconTeaming, 1f, 1f, 1f, 1f);
        }
        else if (QuestTimer.IsBetween(m_fIconFlashEndSec[iSide], m_fIconPauseEndSec[iSide]))
        {
            QuestObj.goIconTeaming.SetActive(true);
            QuestObj.goIconNormalAttackFlash.SetActive(false);
            int iIdx;
            // On the first frame of the pause window, durability is backed up for each alive unit
            // before UpdateStatus writes new _durability_now and _durability_max values. This
            // ensures the backup reflects the values from before the recalculation.
            if (!m_bNormalAttackIconRaysStopDone)
            {
                m_bNormalAttackIconRaysStopDone = true;
                QuestObj.goIconNormalAttackFlash.SetActive(false);
                QuestFX.Activate(QuestFX.goNormalAttackIconRays, false);
                for(int i = 0; i < m_iAliveList[iSide].Count; i++) {
                    iIdx = m_iAliveList[iSide][i];
                    QuestCommon.BackupDurabilityNow(iSide, iIdx);
                }
                UpdateStatus(iSide);
            }
            // The linear percent, rising from 0 to 1 over 2 seconds, is passed to DrawHP for each
            // alive unit on every frame.
            fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fIconFlashEndSec[iSide], m_fIconPauseEndSec[iSide], oCommon.ACCEL.NONE, 0);
            for(int i = 0; i < m_iAliveList[iSide].Count; i++) {
                iIdx = m_iAliveList[iSide][i];
                QuestCommon.DrawHP(iSide, iIdx, fPercent);
            }
        }
        else if (QuestTimer.IsBetween(m_fIconPauseEndSec[iSide], m_fIconDisappearEndSec[iSide]))
        {
            int iIdx;
            QuestObj.goIconTeaming.SetActive(true);
            QuestObj.goIconNormalAttackFlash.SetActive(false);
            fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fIconPauseEndSec[iSide], m_fIconDisappearEndSec[iSide], oCommon.ACCEL.REDUCE, 2);
            oCommon.SetObjectScale(QuestObj.goIconTeaming, 1f, 1f - fPercent);
            for(int i = 0; i < m_iAliveList[iSide].Count; i++) {
                iIdx = m_iAliveList[iSide][i];
                QuestCommon.DrawHP(iSide, iIdx, 1f);
            }
        }
        else if (QuestTimer.IsBetween(m_fIconDisappearEndSec[iSide]))
        {
            ret = Q_GAME_STATE_RET.NEXT;
        }

        return ret;
    }

    private static void UpdateStatus(int iSide)
    {
        // For each alive unit in order positions 0 to 2, recalculates current and max durability
        // into its body and draws HP at percent 1.
        for (int i = 0; i < 3; i++)
        {
            int iIdx = QuestCommon.GetZenmaroidIdxFromOrder(iSide, i);
            if(QuestCommon.IsAlive(iSide, iIdx)) {
                Q_ZENMAROID_BODY body = QuestCommon.GetZenmaroidBody(iSide, iIdx);
                QuestCalcCoef.DurabilityNowAndMax(iSide, iIdx, out body._durability_now, out body._durability_max);
                QuestCommon.DrawHP(iSide, iIdx, 1f);
            }
        }
    }
}
