/*
 * Drains the limit break gauge linearly, so 100 gauge units empty over m_fLimitBreakGaugeSecMax
 * seconds. Init fixes the rate, and each Do subtracts one frame's share and redraws the gauge.
 */
using UnityEngine;

public class QuestShowReduceLBGauge {
	
	private static float m_fGaugeReducePerSec;
	
//	===================================================================
	public static void Init() {
		m_fGaugeReducePerSec = 100.0f / QuestCommon.m_fLimitBreakGaugeSecMax;
    }
	
	public static void Do() {
		QuestBattleCommon.AddLimitBreakGauge( -(m_fGaugeReducePerSec * QuestCommon.m_fDeltaTime) );
		QuestBattleCommon.ShowLimitBreakGauge();
	}
	
}
