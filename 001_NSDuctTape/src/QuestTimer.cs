/*
 * Tests QuestCommon.m_fTimerSec against given times: one overload checks t >= from, the other the
 * half-open range from <= t < to.
 */
using UnityEngine;

public class QuestTimer
{
    public static bool IsBetween(float fFromSec)
    {
        if (QuestCommon.m_fTimerSec >= fFromSec)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Because fToSec is exclusive, at exactly t == fToSec this returns false while the
    /// one-argument form returns true.
    /// </summary>
    public static bool IsBetween(float fFromSec, float fToSec)
    {
        if ((QuestCommon.m_fTimerSec >= fFromSec) && (QuestCommon.m_fTimerSec < fToSec))
        {
            return true;
        }
        return false;
    }
}
