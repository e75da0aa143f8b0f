/*
 * Builds a batch of scripted attacks, plays them, then resolves deaths. An Init variant clears the
 * shared attack list, snapshots the living units of both sides, and lets Add queue ATTACK entries
 * for the given trigger. Do is then called every frame. It starts each entry's attack effect once
 * the quest timer reaches that entry's start time, and waits until every effect and
 * QuestShowDamage have finished. It then runs QuestShowDie once, for snapshot units that are no
 * longer alive. Init returns CONTINUE when something was queued and NEXT when nothing was.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestShowCommonAttack{
	public enum ATTACK_BY{
		supporter = 0,
		leader_skill_revenge_hp,
		arm_skill_damage_antiyellow,
	}
	public struct ATTACK{
		public int iSrcSide{ set; get; }
		public int iSrcZenmaroidIdx{ set; get; }
		public int iDstSide{ set; get; }
		public int iDstZenmaroidIdx{ set; get; }
		public float fDamage{ set; get; }
		public bool bAddHitNum{ set; get; }
		public Q_COLOR_CODE eColorCode{ set; get; }
		public float	fStartSec{ set; get; }
		/// <summary>
		/// Set by Do the first time the entry's effect is launched, so the effect is not started
		/// twice.
		/// </summary>
		public bool bStartDone{ set; get; }
	}
	public static List<ATTACK> m_sAttackList;
	/// <summary>
	/// Alive unit indices per side, taken at Init; the death check after the attacks compares
	/// against this list.
	/// </summary>
	public static List<int>[] m_iAliveList;
	public static bool m_bDieInitDone;
	static int m_iDstZenmaroidIdx_ForLeaderSkillAfterDead;

	public static Q_GAME_STATE_RET InitSupporter(){
		return Init( ATTACK_BY.supporter, 0, 0, 0, 0 );
	}
	public static Q_GAME_STATE_RET InitSkillRevengeHp(int iSrcSide, int iSrcZenmaroidIdx, int iDeadZenmaroidIdx){
		return Init( ATTACK_BY.leader_skill_revenge_hp, iSrcSide, iSrcZenmaroidIdx, 0, iDeadZenmaroidIdx );
	}
	/// <summary>
	/// Returns the first target on a side other than the source side that received an attack, or -1
	/// when none did.
	/// </summary>
	public static int InitSkillDamageAntiYellow(int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx){
		Init( ATTACK_BY.arm_skill_damage_antiyellow, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, 0 );
		return m_iDstZenmaroidIdx_ForLeaderSkillAfterDead;
	}

	static Q_GAME_STATE_RET Init(ATTACK_BY eAttackBy, int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx, int iDeadZenmaroidIdx){

		Q_GAME_STATE_RET	eRet = Q_GAME_STATE_RET.NEXT;
		int					iSide;
		bool				bAdd = false;

		// Reset before Add, because only the antiyellow branch writes this value.
		m_iDstZenmaroidIdx_ForLeaderSkillAfterDead = -1;

		if(m_sAttackList == null) m_sAttackList = new List<ATTACK>();
		m_sAttackList.Clear();

		if(m_iAliveList == null) m_iAliveList = new List<int>[2];
		for(iSide=0; iSide < 2; iSide++){
			m_iAliveList[iSide] = QuestCommon.GetAliveList(iSide, true, QuestCommon.CHECK_ORDER.REGULAR);
		}
		m_bDieInitDone = false;

		bAdd = Add(eAttackBy, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, iDeadZenmaroidIdx);

		if(bAdd){
			eRet = Q_GAME_STATE_RET.CONTINUE;
		}
		// Damage display is reset here so that QuestShowDamage.Do, polled later in Do, starts from
		// a fresh state.
		QuestShowDamage.Init();
		return eRet;
	}
	public static bool Add(ATTACK_BY eAttackBy, int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx, int iDeadZenmaroidIdx){

		bool	bAdd = false;
		bool	bTmp;
		float	fCoef;
		float	fDamage;
		int		iDstSide;
		int		iDstZenmaroidIdx;
		int		i;
		Q_ZENMAROID_BODY		stBody;
		Q_ZENMAROID_ARM			stArm;

		switch(eAttackBy){
		case ATTACK_BY.supporter:
			// Supporter attacks always hit the side opposite iSrcSide; -1 means no target was
			// found and nothing is queued.
			iDstZenmaroidIdx = GetTargetZenmaroidIdx(1 - iSrcSide);

			if(iDstZenmaroidIdx != -1){
				fDamage = QuestCalcCoef.SupporterAttack(iDstZenmaroidIdx);
				// Source side 0 with index 6 marks the supporter; Do checks for index 6 to choose
				// the supporter effect type.
				bAdd = Add(0, 6, 1 - iSrcSide, iDstZenmaroidIdx, fDamage, false, QuestData.supporter.attack_color, 0f);
			}
			break;						
		case ATTACK_BY.leader_skill_revenge_hp:

			iDstZenmaroidIdx = GetTargetZenmaroidIdx(1 - iSrcSide);

			if(iDstZenmaroidIdx != -1){
				fCoef = QuestSkill.GetCoef(Q_SKILL.TYPE.revenge_hp, iSrcSide, iSrcZenmaroidIdx, 3, QuestCommon.m_bEnemyCornered, iSrcSide, iDeadZenmaroidIdx, 3, 0f );
				Debug.Log("QuestShowCommonAttack.Add(" + eAttackBy + "," + iSrcSide + "," + iSrcZenmaroidIdx + "," + iSrcArmIdx + "," + iDeadZenmaroidIdx + ") fCoef=" + fCoef );
				if(fCoef > 0){
					stBody = QuestCommon.GetZenmaroidBody(iSrcSide, iDeadZenmaroidIdx);
					// Damage is a share of the dead unit's maximum durability, for example 1000 ×
					// 0.2 = 200.
					fDamage = stBody._durability_max * fCoef;
					bAdd = Add(iSrcSide, iSrcZenmaroidIdx, 1 - iSrcSide, iDstZenmaroidIdx, fDamage, false, Q_COLOR_CODE.yellow, 0f);
					Debug.Log("QuestShowCommonAttack.Add(" + eAttackBy + "," + iSrcSide + "," + iSrcZenmaroidIdx + "," + iSrcArmIdx + "," + iDeadZenmaroidIdx + ") bAdded=" + bAdd );
				}
			}
			break;
		case ATTACK_BY.arm_skill_damage_antiyellow:

			stArm = QuestCommon.GetZenmaroidArm(iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx);

			for(iDstSide=0; iDstSide < 2; iDstSide++){
				for(i=0; i < m_iAliveList[iDstSide].Count; i++){
					iDstZenmaroidIdx = m_iAliveList[iDstSide][i];
					// A coefficient of -1 means the skill does not apply to this target, and the
					// target is skipped.
					fCoef = QuestSkill.GetCoef(Q_SKILL.TYPE.damage_antiyellow, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, QuestCommon.m_bEnemyCornered, iDstSide, iDstZenmaroidIdx, 0, -1f );
					Debug.Log("QuestShowCommonAttack.Add(" + eAttackBy + "," + iSrcSide + "," + iSrcZenmaroidIdx + "," + iSrcArmIdx + ") iDstSide=" + iDstSide + " iDstZenmaroidIdx=" + iDstZenmaroidIdx + " fCoef=" + fCoef );

					if(fCoef != -1){
						fDamage = QuestCalcCoef.Attack(	iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, QuestCommon.m_bEnemyCornered,
														iDstSide, iDstZenmaroidIdx );
						fDamage *= fCoef;
						// The calculated attack is scaled by the coefficient and by the arm's
						// shots, for example 100 × 1.5 × 3 = 450; the arm can hit units on both
						// sides.
						fDamage *= stArm.shots;
						bTmp = Add(iSrcSide, iSrcZenmaroidIdx, iDstSide, iDstZenmaroidIdx, fDamage, false, Q_COLOR_CODE.yellow, 0f);
						if(bTmp){
							bAdd = true;
							// Only the first target hit on the opposing side is recorded.
							if(iDstSide != iSrcSide && m_iDstZenmaroidIdx_ForLeaderSkillAfterDead == -1){
								m_iDstZenmaroidIdx_ForLeaderSkillAfterDead = iDstZenmaroidIdx;
							}
						}
					}
				}
			}
			break;
		}
		return bAdd;
	}
	static bool Add(int iSrcSide, int iSrcZenmaroidIdx, int iDstSide, int iDstZenmaroidIdx, float fDamage, bool bAddHitNum, Q_COLOR_CODE eColorCode, float fStartDelaySec){

		ATTACK	stAttack;
		
		stAttack = new ATTACK();
		stAttack.iSrcSide			= iSrcSide;
		stAttack.iSrcZenmaroidIdx	= iSrcZenmaroidIdx;
		stAttack.iDstSide			= iDstSide;
		stAttack.iDstZenmaroidIdx	= iDstZenmaroidIdx;
		stAttack.fDamage 			= fDamage;
		stAttack.bAddHitNum			= bAddHitNum;		// true:ヒット数を1増やす。
		stAttack.eColorCode 		= eColorCode;
		// The start time is absolute quest time; every caller passes a delay of 0, so the attack
		// starts on the next Do call that sees the timer at or past this value.
		stAttack.fStartSec			= QuestCommon.m_fTimerSec + fStartDelaySec;
		stAttack.bStartDone 		= false;

		m_sAttackList.Add( stAttack );
		return true;
	}
	public static Q_GAME_STATE_RET Do(){

		Q_GAME_STATE_RET	eRet = Q_GAME_STATE_RET.CONTINUE;
		Q_GAME_STATE_RET	eRetTmp;
		Q_GAME_STATE_RET	eRetTmp2;

		if(m_sAttackList.Count > 0){
			int		i;
			int		iDstOrder;
			bool	bFinish;

			// The loop runs backward, and each entry is removed and reinserted at the same index,
			// so the indices stay valid.
			for(i = m_sAttackList.Count - 1; i >= 0; i--){
				ATTACK	stAttack = m_sAttackList[i];

				if(QuestTimer.IsBetween(stAttack.fStartSec) && !stAttack.bStartDone){
					stAttack.bStartDone = true;
					// List elements of a struct type are returned as copies, so the updated copy
					// has to be written back into the list.
					m_sAttackList.RemoveAt(i);
					m_sAttackList.Insert(i, stAttack);

					int[] iData = new int[1];
					// The damage number shown is the float value truncated to an int.
					iData[0] = (int)stAttack.fDamage;
					int iDstOder = QuestCommon.GetZenmaroidOrderFromIdx(stAttack.iDstSide, stAttack.iDstZenmaroidIdx);

					if(stAttack.iSrcZenmaroidIdx != 6 ){
						// Cross-side hits use the target's own sequencer; same-side hits use the
						// slot three further along.
						if(stAttack.iSrcSide != stAttack.iDstSide){
							QuestFX.ActivateAttack(	stAttack.iSrcSide, stAttack.iSrcZenmaroidIdx,
													stAttack.iDstSide, stAttack.iDstZenmaroidIdx,
													1, iData, QuestFX.seqCommon[iDstOder],
													stAttack.bAddHitNum, true,
													QuestFXSequencer.ATTACK_FROM_TYPE.normal,
													stAttack.eColorCode);
						}
						else{
							QuestFX.ActivateAttack(	stAttack.iSrcSide, stAttack.iSrcZenmaroidIdx,
													stAttack.iDstSide, stAttack.iDstZenmaroidIdx,
													1, iData, QuestFX.seqCommon[iDstOder + 3],
													stAttack.bAddHitNum, true,
													QuestFXSequencer.ATTACK_FROM_TYPE.normal,
													stAttack.eColorCode);
						}
					}
					else{
						QuestFX.ActivateAttack(	stAttack.iSrcSide, stAttack.iSrcZenmaroidIdx,
												stAttack.iDstSide, stAttack.iDstZenmaroidIdx,
												1, iData, QuestFX.seqCommon[iDstOder],
												stAttack.bAddHitNum, true,
												QuestFXSequencer.ATTACK_FROM_TYPE.supporter,
												stAttack.eColorCode);
					}
				}
			}

			bFinish = true;
			// Finished only when every entry has started and no target's sequencer is still
			// playing.
			for(i=0; i < m_sAttackList.Count; i++){
				ATTACK	stAttack = m_sAttackList[i];

				iDstOrder = QuestCommon.GetZenmaroidOrderFromIdx(stAttack.iDstSide, stAttack.iDstZenmaroidIdx);
				if(!m_sAttackList[i].bStartDone || QuestFX.seqCommon[iDstOrder].IsPlaying()){
					bFinish = false;
				}
			}

			// Polled every frame, even before the attacks finish, so the damage display keeps
			// advancing.
			eRetTmp = QuestShowDamage.Do();

			if(bFinish && eRetTmp == Q_GAME_STATE_RET.NEXT){
				// ここから死亡チェック

				if(!m_bDieInitDone){
					// The death check is built only once per batch; later frames just poll
					// QuestShowDie.
					m_bDieInitDone = true;
					QuestShowDie.Init();
					int iSide;
					int iDstZenmaroidIdx;
					for(iSide=0; iSide < 2; iSide++){
						for(i=0; i < m_iAliveList[iSide].Count; i++){
							iDstZenmaroidIdx = m_iAliveList[iSide][i];
							if(!QuestCommon.IsAlive(iSide, iDstZenmaroidIdx)){
								bool bSleep = false;
								if(iDstZenmaroidIdx == 0){
									// Unit index 0 is shown asleep instead of dead when it is on
									// side 0, or when the quest is on the last stage.
									if(iSide == 0 || QuestCommon.m_iStage == QuestData.stages.Count - 1){
										bSleep = true;
									}
								}

								QuestShowDie.Add(iSide, iDstZenmaroidIdx, bSleep, 0f);
								if(iSide == 0){
									// Only side 0 losses count toward the total death count.
									QuestCommon.m_iTotalDeath++;
								}

							}
						}
					}
				}
				eRetTmp2 = QuestShowDie.Do();

				if(eRetTmp2 == Q_GAME_STATE_RET.NEXT){
					eRet = Q_GAME_STATE_RET.NEXT;
				}
			}
		}
		else{
			// With an empty list there is nothing to play, and the state moves on at once.
			eRet = Q_GAME_STATE_RET.NEXT;
		}
		return eRet;
	}
	public static bool IsPlaying(){
		// Only the sequencer in slot 0 is checked.
		return QuestFX.seqCommon[0].IsPlaying();
	}
	public static int GetTargetZenmaroidIdx(int iTargetSide){

		// On turn 0, when the attacking side has selected no arms, a fresh target is chosen.
		// Otherwise the stored target is kept while it is still alive.
		if(QuestCommon.m_iTurn == 0 && QuestCommon.m_sSelectedArm[1 - iTargetSide].Count == 0){
			return QuestSelectArm.DicideTargetZenmaroidIdx(iTargetSide);
		}
		else{
			if(QuestCommon.IsAlive(iTargetSide, QuestCommon.m_iTargetZenmaroidIdx[iTargetSide])){
				return QuestCommon.m_iTargetZenmaroidIdx[iTargetSide];
			}
			else{
				return QuestSelectArm.DicideTargetZenmaroidIdx(iTargetSide);
			}
		}
	}
}
