/*
 * Plays the on-screen reaction to damage in a quest battle and reports when the whole hit sequence
 * is over. Add lowers durability at once and queues a timed entry. Do runs each frame and walks
 * that queue to drive a shake, a red tint and a rising number for each hit, dropping entries whose
 * three effects are finished. It returns NEXT once the queue is empty and no registered sequencer
 * is still playing. Init must run first, because both lists are created there.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class QuestShowDamage
{
	
	
	/// <summary>
	/// Pending hit entries. DAMAGE is a struct, so any change to an entry read from this list is
	/// lost unless it is written back into its slot.
	/// </summary>
	private static List<DAMAGE> m_sDamageList;
	/// <summary>
	/// Sequencers of first hits (hit index 0). Do waits until none of them is playing, and only
	/// Init clears this list.
	/// </summary>
	private static List<QuestFXSequencer> m_cEndCheckSequencerList;
	
	
	/// <summary>
	/// Creates each list on first use and empties it on later calls, so entries left from an
	/// earlier sequence cannot keep Do returning CONTINUE.
	/// </summary>
	public static void Init()
	{
		if(m_sDamageList == null)
		{
			m_sDamageList = new List<DAMAGE>();
		}
		m_sDamageList.Clear(); 
		if(m_cEndCheckSequencerList == null)
		{
			m_cEndCheckSequencerList = new List<QuestFXSequencer>();
		}	
		m_cEndCheckSequencerList.Clear(); 
	}
	
	
	/// <summary>
	/// Every effect window is measured from the current quest timer. With the timer at 10.0, the
	/// shake runs 10.0–10.4, the red tint 10.0–10.2 and the number rise 10.0–10.25, so the entry
	/// leaves the queue at about 10.4. Always returns true.
	/// </summary>
	public static bool Add(int iSide, int iZenmaroidIdx, int iHitIdx, float fDamage, QuestFXSequencer sequencer)
	{
		DAMAGE sDamage;
		
		// Set Param
		sDamage = new DAMAGE();
		sDamage.iSide = iSide;
		sDamage.iZenmaroidIdx = iZenmaroidIdx;
		sDamage.iHitIdx = iHitIdx;
		sDamage.fDamage = fDamage;
		sDamage.fStartSec = QuestCommon.m_fTimerSec;
		sDamage.fShakeStartSec = sDamage.fStartSec;
		sDamage.fShakeEndSec = sDamage.fStartSec + 0.4f;
		sDamage.fRedStartSec = sDamage.fStartSec;
		sDamage.fRedEndSec = sDamage.fStartSec + 0.2f;
		sDamage.fNumStartSec = sDamage.fStartSec;
		sDamage.fNumUpEndSec = sDamage.fStartSec + 0.25f;
		sDamage.fNumEndSec = sDamage.fStartSec + 0.5f;
		sDamage.bStartDone = false;
		sDamage.bShakeEndDone = false;
		sDamage.bRedEndDone = false;
		sDamage.bNumEndDone = false;
		sDamage.bShowHitComboNum = sequencer.addHitNum;
		
		// Add
		m_sDamageList.Add(sDamage);
		// Only the first hit registers its sequencer, so a multi-hit attack adds one end check
		// rather than one per hit.
		if(iHitIdx == 0)
		{
			// Hit
			m_cEndCheckSequencerList.Add(sequencer);
		}
		
		if(sequencer.attackFromType != QuestFXSequencer.ATTACK_FROM_TYPE.supporter)
		{
			if(iHitIdx == 0)
			{
				// For attacks that are not from a supporter, the first hit also opens a 0.5 s
				// m_fShowLBGauge window in QuestShow1WeaponAttack.
				QuestShow1WeaponAttack.m_fShowLBGaugeStartSec = QuestCommon.m_fTimerSec;
				QuestShow1WeaponAttack.m_fShowLBGaugeEndSec = QuestCommon.m_fTimerSec + 0.5f;
			}
		}
		
		// combo +1
		if(sequencer.addHitNum)
		{
			// The count goes to the side opposite the damaged one, index 1 - iSide, so a hit on
			// side 0 counts for side 1.
			QuestCommon.m_iTurnHitNum[1 - sDamage.iSide] ++;
		}
		
		
		// 耐久値をセット
		QuestCommon.BackupDurabilityNow(sDamage.iSide, sDamage.iZenmaroidIdx);
		// Durability changes here, before any animation plays. The backup call comes first so the
		// value from before this hit is stored.
		QuestCommon.AddDurabilityNow(sDamage.iSide, sDamage.iZenmaroidIdx, -sDamage.fDamage);
		
		return true;		
	}
	
	// 指定したダメージインデックスよりも前のダメージを強制終了する
	public static void ForceEndAllPreviousDamage(int iSrcDamageIdx)
	{		
		// Matching is by side and unit index. Here "previous" means a lower hit index, not an
		// earlier place in the list.
		DAMAGE sSrcDamage = m_sDamageList[iSrcDamageIdx];
		
		for(int i = 0; i < m_sDamageList.Count; i ++)
		{
			DAMAGE sDamage = m_sDamageList[i];
			if(sDamage.iSide == sSrcDamage.iSide
			   && sDamage.iZenmaroidIdx == sSrcDamage.iZenmaroidIdx
			   && sDamage.iHitIdx < sSrcDamage.iHitIdx)
			{
				// ダメージ表現終了
				sDamage.bStartDone = true;
				sDamage.bShakeEndDone = true;
				sDamage.bRedEndDone = true;
				sDamage.bNumEndDone = true;
				
				// Removing and then inserting at the same index writes the modified struct copy
				// back without shifting other entries, so the caller's loop index stays valid.
				m_sDamageList.RemoveAt(i);
				m_sDamageList.Insert(i, sDamage);
				
			}
		}
	}
	
	
	public static Q_GAME_STATE_RET Do()
	{
		Q_GAME_STATE_RET enReturn = Q_GAME_STATE_RET.CONTINUE;
		
		// Runs from the end so that removing the current entry at the bottom of the loop never
		// skips one.
		for(int i = m_sDamageList.Count - 1; i >= 0; i --)
		{
			float fPercent;
			
			DAMAGE sDamage = m_sDamageList[i];
			
			// start
			if(QuestTimer.IsBetween(sDamage.fStartSec)
			   && !sDamage.bStartDone)
			{
				// When an entry starts, older hits on the same unit are ended so their effects
				// stop being drawn over the new one. Ended entries below i are removed later in
				// this pass; those above i are removed on the next call.
				sDamage.bStartDone = true;
				m_sDamageList.RemoveAt(i);
				m_sDamageList.Insert(i, sDamage);
				
				// 指定したダメージインデックスよりも前のダメージを強制終了する
				ForceEndAllPreviousDamage(i);
			}
			
			// ダメージブレ
			if(!sDamage.bShakeEndDone)
			{
				if(QuestTimer.IsBetween(sDamage.fShakeStartSec, sDamage.fShakeEndSec))
				{
					fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, sDamage.fShakeStartSec, sDamage.fShakeEndSec, oCommon.ACCEL.NONE, 0);
					QuestCommon.DrawHP(sDamage.iSide, sDamage.iZenmaroidIdx, fPercent);
					// The shake range is (1 - percent) * 10 cut to an int on both axes: 10 at the
					// start, 5 halfway and 0 at the end.
					QuestShowShake.Do(QuestObj.goZenmaroid[sDamage.iSide, sDamage.iZenmaroidIdx], -(int)((1f - fPercent) * 10f), (int)((1f - fPercent) * 10f), -(int)((1f - fPercent) * 10f), (int)((1f - fPercent) * 10f));
				}
				else if(QuestTimer.IsBetween(sDamage.fShakeEndSec))
				{
					// Once past the window, the done flag is stored back and the HP bar and
					// position are set to their final state one time.
					sDamage.bShakeEndDone = true;
					
					m_sDamageList.RemoveAt(i);
					m_sDamageList.Insert(i, sDamage);
					
					QuestCommon.DrawHP(sDamage.iSide, sDamage.iZenmaroidIdx, 1f);
					QuestShowShake.End(QuestObj.goZenmaroid[sDamage.iSide, sDamage.iZenmaroidIdx]);
				}
			}
			// ダメージ赤色表示
			if(!sDamage.bRedEndDone)
			{
				if(QuestTimer.IsBetween(sDamage.fRedStartSec, sDamage.fRedEndSec))
				{
					// The colour goes from (1, 0, 0) at the start to (1, 1, 1) at the end, so the
					// red tint fades out over 0.2 s.
					fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, sDamage.fRedStartSec, sDamage.fRedEndSec, oCommon.ACCEL.NONE, 0);
					QuestBattleCommon.SetZenmaroidColor(sDamage.iSide, sDamage.iZenmaroidIdx, 1f, fPercent, fPercent);
				}
				else if(QuestTimer.IsBetween(sDamage.fRedEndSec))
				{
					sDamage.bRedEndDone = true;
					m_sDamageList.RemoveAt(i);
					m_sDamageList.Insert(i, sDamage);
					
					QuestBattleCommon.SetZenmaroidColor(sDamage.iSide, sDamage.iZenmaroidIdx, 1f, 1f, 1f);
				}
			}
			// ダメージ数値表示
			if(!sDamage.bNumEndDone)
			{
				// This phase ends at fNumUpEndSec, 0.25 s after the start, not at fNumEndSec.
				if(QuestTimer.IsBetween(sDamage.fNumStartSec, sDamage.fNumUpEndSec))
				{
					fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, sDamage.fNumStartSec, sDamage.fNumUpEndSec, oCommon.ACCEL.REDUCE, 1);
					QuestShowUpNum.Do(QuestObj.goDamageNum[sDamage.iSide, sDamage.iZenmaroidIdx], (int)sDamage.fDamage, 20f, fPercent);
					if(sDamage.bShowHitComboNum)
					{
						// The second argument tells ShowHitComboNum whether this entry is the
						// first hit.
						QuestBattleCommon.ShowHitComboNum(fPercent, sDamage.iHitIdx == 0);
					}
				}
				else if(QuestTimer.IsBetween(sDamage.fNumUpEndSec))
				{
					sDamage.bNumEndDone = true;
					m_sDamageList.RemoveAt(i);
					m_sDamageList.Insert(i, sDamage);
					
					Debug.Log("QuestShowDamageNum.Do() nowSec=" + QuestCommon.m_fTimerSec + " fNumStartSec=" + sDamage.fNumStartSec + " fNumUpEndSec=" + sDamage.fNumUpEndSec + " fEndSec=" + sDamage.fEndSec);
					// The last frame is drawn at percent 1 so the number and the combo count stay
					// at their final state.
					QuestShowUpNum.Do(QuestObj.goDamageNum[sDamage.iSide, sDamage.iZenmaroidIdx], (int)sDamage.fDamage, 20f, 1f);
					if(sDamage.bShowHitComboNum)
					{
						QuestBattleCommon.ShowHitComboNum(1f, sDamage.iHitIdx == 0);
					}
				}
			}
			// 端の始末
			if(sDamage.bShakeEndDone
			   && sDamage.bRedEndDone
			   && sDamage.bNumEndDone)
			{
				// An entry is dropped once its shake, red and number phases are all done.
				// bStartDone is not part of this test.
				m_sDamageList.RemoveAt(i);
			}
		}
		
		// ダメージ繰り返しシーケンス（終了判定だけ）
		bool bEnd = false;
		// With no sequencer registered, bEnd stays false, so Do keeps returning CONTINUE even when
		// the queue is empty.
		if(m_cEndCheckSequencerList.Count > 0)
		{
			bEnd = true;
			for(int i = 0; i < m_cEndCheckSequencerList.Count; i ++)
			{
				QuestFXSequencer sequencer = m_cEndCheckSequencerList[i];
				if(sequencer.IsPlaying(false))
				{
					bEnd = false;
					break;
				}
			}
		}
		
		if(bEnd
		   && m_sDamageList.Count == 0)
		{
			// 次処理
			enReturn = Q_GAME_STATE_RET.NEXT;
			
			// ダメージ数値 枠消去
			for(int iSide = 0; iSide < 2; iSide ++)
			{
				// Hides the damage number frames for all 2 × 6 slots, not only the ones that were
				// hit.
				for(int iZenmaroidIdx = 0; iZenmaroidIdx < 6; iZenmaroidIdx ++)
				{
					QuestShowUpNum.End(QuestObj.goDamageNum[iSide, iZenmaroidIdx]);
				}
			}
		}
		
		return enReturn;
	}
	
	
	
	
	/// <summary>
	/// One record per hit: target side and unit, hit index within the attack, damage amount, the
	/// absolute times of each effect window, and a done flag for each phase.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet=CharSet.Unicode)]
	private struct DAMAGE
	{
		public int iSide { get; set; }
		public int iZenmaroidIdx { get; set; }
		public int iHitIdx { get; set; }
		public float fDamage { get; set; }
		
		public float fStartSec { get; set; }
		public float fShakeStartSec { get; set; }
		public float fShakeEndSec { get; set; }
		public float fRedStartSec { get; set; }
		public float fRedEndSec { get; set; }
		public float fNumStartSec { get; set; }
		public float fNumUpEndSec { get; set; }
		public float fNumEndSec { get; set; }
		
		public float fEndSec { get; set; }
		
		public bool bStartDone { get; set; }
		public bool bShakeEndDone { get; set; }
		public bool bRedEndDone { get; set; }
		public bool bNumEndDone { get; set; }
		
		public bool bShowHitComboNum { get; set; }
	}
	
	
}
