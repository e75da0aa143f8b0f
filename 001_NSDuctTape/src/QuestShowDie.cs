/*
 * Plays knock-out sequences for one or more units, each on its own start time. At start it plays
 * an explosion sound and begins blinking. BLINK_SEC later it ends the blink and greys out units
 * marked to sleep. Do returns NEXT only when every entry has passed its start plus END_SEC.
 * Entries live in a static list that Init clears, so a new knock-out phase must call Init before
 * Add.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 撃破演出。爆発音と点滅のあと、倒れたゼンマロイドを消す。
/// bSleep(味方リーダー・最終ボス)は消さずに暗くして残す（負け/勝ち演出に続くため）。
/// </summary>
public class QuestShowDie
{
	const float BLINK_SEC = 0.6f;
	const float END_SEC = 1.0f;

	struct DIE
	{
		public int iSide;
		public int iZenmaroidIdx;
		public bool bSleep;
		public float fStartSec;
		public bool bStartDone;
		public bool bBlinkEndDone;
	}

	static List<DIE> m_sDieList;

	public static void Init()
	{
		if( m_sDieList == null ) m_sDieList = new List<DIE>();
		m_sDieList.Clear();
	}

	/// <summary>
	/// Clears any earlier entries and adds a single knock-out that starts now.
	/// </summary>
	public static void Init( int iSide, int iZenmaroidIdx, bool bSleep )
	{
		Init();
		Add( iSide, iZenmaroidIdx, bSleep, 0.0f );
	}

	public static void Add( int iSide, int iZenmaroidIdx, bool bSleep, float fStartDelaySec )
	{
		DIE sDie = new DIE();
		sDie.iSide = iSide;
		sDie.iZenmaroidIdx = iZenmaroidIdx;
		sDie.bSleep = bSleep;
		// The start time is measured on the quest timer, so a delay staggers several knock-outs
		// within one Do phase.
		sDie.fStartSec = QuestCommon.m_fTimerSec + fStartDelaySec;
		m_sDieList.Add( sDie );
	}

	// 全員の演出が終わったら NEXT
	public static Q_GAME_STATE_RET Do()
	{
		// An empty list returns NEXT at once.
		bool bEnd = true;
		for( int i = 0; i < m_sDieList.Count; i++ )
		{
			DIE sDie = m_sDieList[i];
			GameObject go = QuestObj.goZenmaroid[sDie.iSide, sDie.iZenmaroidIdx];
			if( QuestTimer.IsBetween( sDie.fStartSec ) && ! sDie.bStartDone )
			{
				sDie.bStartDone = true;
				ManagerSFX.Play( DataSFX.content.s11_explosionShort );
				QuestShowBlink.Start( go );
			}
			if( QuestTimer.IsBetween( sDie.fStartSec + BLINK_SEC ) && ! sDie.bBlinkEndDone )
			{
				sDie.bBlinkEndDone = true;
				QuestShowBlink.End( go, sDie.bSleep );
				if( sDie.bSleep )
				{
					QuestBattleCommon.SetZenmaroidColor( sDie.iSide, sDie.iZenmaroidIdx, 0.4f, 0.4f, 0.4f );
				}
			}
			// DIE is a struct, so the changed copy must be written back; without this the done
			// flags would reset and the sound and blink would restart every frame.
			m_sDieList[i] = sDie;
			if( ! QuestTimer.IsBetween( sDie.fStartSec + END_SEC ) ) bEnd = false;
		}
		return bEnd ? Q_GAME_STATE_RET.NEXT : Q_GAME_STATE_RET.CONTINUE;
	}
}
