/*
 * Carries out an arm skill's effect once a skill has been chosen, as a two-step state machine.
 * Init stores the source side, zenmaroid and arm, marks the zenmaroid's arm as used and starts the
 * work for the skill type, often by starting a sequence in another class. Do is then called again
 * and again, forwarding to the matching sequence's Do or stepping a local sub-state, until it
 * returns NEXT; at that point it calls End, which picks new targets for dead ones and refreshes
 * the arm buttons. All state is held in static fields, so one effect runs at a time and Init must
 * come before Do. When Init finds nothing to do it returns NEXT and leaves End uncalled.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestShowArmSkillEffect
{
	/// <summary>
	/// Side index of the skill's user; the opposing side is always written as 1 - m_iSrcSide, so
	/// only 0 and 1 make sense here.
	/// </summary>
	public static int		m_iSrcSide;
	public static int		m_iSrcZenmaroidIdx;
	public static int		m_iSrcArmIdx;
	
	/// <summary>
	/// Relive target, set only when a switch to regular must play before the relive; Do reads it
	/// once that switch ends.
	/// </summary>
	public static int		m_iDstZenmaroidIdx;

	public static Q_SKILL	m_skill;

	/// <summary>
	/// Computed in Init for damage_devil and held until Do starts the attack after the self-damage
	/// repair finishes.
	/// </summary>
	public static float		m_fCoefForDamageDevil;

	private enum DAMAGE_DEVIL_STATE
	{
		self_damage,
		attack
	};
	/// <summary>
	/// damage_devil runs QuestRepair first (self_damage) and only then starts the attack.
	/// </summary>
	private static DAMAGE_DEVIL_STATE	m_eDamageDevilState;
	private enum RELIVE_STATE
	{
		switch_regular,
		relive
	};
	/// <summary>
	/// relive either waits for QuestSwitchRegular to finish (switch_regular) or runs
	/// QuestShowRelive directly.
	/// </summary>
	private static RELIVE_STATE			m_eReliveState;
	private enum REFRESH_ALLY_STATE
	{
		zenmarodi_fx,
		icon_remove
	};
	private static REFRESH_ALLY_STATE	m_eRefreshAllyState;
	private enum RELOAD_STATE
	{
		appear_bar,
		reload
	};
	/// <summary>
	/// reload_all first waits for the arm bar to appear, then runs the timed reload animation.
	/// </summary>
	private static RELOAD_STATE				m_eReloadState;
	/// <summary>
	/// Alive members of a side, fetched once when the reload bar has appeared and reused by every
	/// reload timing window so each frame walks the same zenmaroids; refresh_ally's Do also
	/// overwrites it per side.
	/// </summary>
	public static List<int>					m_iAliveList;
	/// <summary>
	/// Timer values compared with QuestCommon.m_fTimerSec: refresh_ally uses m_fStartSec as a 1 s
	/// delay; reload uses start to disappear-end (0.5 s fade-out) and disappear-end to end (a
	/// further 1.0 s fade-in).
	/// </summary>
	private static float					m_fStartSec;
	private static float					m_fDisappearEndSec;
	private static float					m_fEndSec;
	/// <summary>
	/// Makes the reload sound play once per reload, though the fade-out window runs over many
	/// calls.
	/// </summary>
	public static bool						m_bReloadSEDone;

	// -------------------------------------
	// Init
	// -------------------------------------
	public static Q_GAME_STATE_RET Init(int iParamSrcSide, int iParamSrcZenmaroidIdx, int iParamSrcArmIdx, Q_SKILL paramSkill)
	{
		// Stores the source, then branches on the skill type. Returns CONTINUE when Do has work to
		// run, or NEXT when the skill had no effect (failed roll, zero coefficient, no valid
		// target).
		m_iSrcSide			= iParamSrcSide;
		m_iSrcZenmaroidIdx	= iParamSrcZenmaroidIdx;
		m_iSrcArmIdx		= iParamSrcArmIdx;
		m_skill				= paramSkill;

		Q_GAME_STATE_RET eRet = Q_GAME_STATE_RET.CONTINUE;

		// Reset first so skill types that don't set it leave no target from an earlier skill; only
		// the attack inits below assign it.
		QuestShowArmSkill.m_iDstZenmaroidIdx_ForLeaderSkillAfterDead = -1;

		// The flag is indexed by side and zenmaroid, not by arm, and is set even when the skill
		// later ends with NEXT.
		QuestSkill.m_bArmUsed[m_iSrcSide,m_iSrcZenmaroidIdx] = true;

		switch(m_skill.skill_type)
		{
		case Q_SKILL.TYPE.damage_simple:
			Debug.Log("QuestShowArmSkillAttack.InitSkillDamageSimple("+m_iSrcSide+","+m_iSrcZenmaroidIdx+","+m_iSrcArmIdx+")");
			// Attack inits return the destination zenmaroid, kept for a later leader skill after
			// death.
			QuestShowArmSkill.m_iDstZenmaroidIdx_ForLeaderSkillAfterDead = QuestShowArmSkillAttack.InitSkillDamageSimple(m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx);
			break;
		case Q_SKILL.TYPE.damage_antiyellow:
			QuestShowArmSkill.m_iDstZenmaroidIdx_ForLeaderSkillAfterDead = QuestShowCommonAttack.InitSkillDamageAntiYellow(m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx);
			break;
		case Q_SKILL.TYPE.damage_support:
			QuestShowArmSkill.m_iDstZenmaroidIdx_ForLeaderSkillAfterDead = QuestShowArmSkillAttack.InitSkillDamageSupport(m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx);
			break;
		case Q_SKILL.TYPE.damage_devil:
			// The coefficient is taken now against the opposing side, but InitSkillDamageDevil is
			// deferred to Do, after the self damage has played.
			m_fCoefForDamageDevil	= QuestSkill.GetCoef(Q_SKILL.TYPE.damage_devil, m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx, QuestCommon.m_bEnemyCornered, (1-m_iSrcSide), 0, 0, 0.0f);
			QuestRepair.Init(QuestRepair.REPAIR_BY.arm_skill_damage_devil, m_iSrcSide);
			ManagerSFX.Play(DataSFX.content.s31_statusDown);
			m_eDamageDevilState		= DAMAGE_DEVIL_STATE.self_damage;
			break;
		case Q_SKILL.TYPE.recover_self:
			QuestRepair.Init(QuestRepair.REPAIR_BY.arm_skill_recover_self, m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx);
			ManagerSFX.Play(DataSFX.content.s19_repair);
			break;
		case Q_SKILL.TYPE.recover_ally:
			QuestRepair.Init(QuestRepair.REPAIR_BY.arm_skill_recover_ally, m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx);
			ManagerSFX.Play(DataSFX.content.s19_repair);
			break;
		case Q_SKILL.TYPE.refresh_ally:
		{
			// Do waits until the timer reaches this mark, one second from now, before stepping the
			// condition FX.
			m_fStartSec			= QuestCommon.m_fTimerSec + 1.0f;
			// The integer overload excludes the max, so iRand is 0 to 100 inclusive. With a
			// coefficient of 30.7, (int) gives 30 and the roll succeeds for 31 of the 101 values.
			int		iRand		= Random.Range(0, 100 + 1);
			float	fCoefSelf	= QuestSkill.GetCoef(m_skill.skill_type, m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx, QuestCommon.m_bEnemyCornered, 0, 0, 0, 0.0f);
			bool	bAction		= false;
			if(iRand <= (int)fCoefSelf)
			{
				QuestShowConditionFX.Init();

				List<int>	iAliveList	= QuestCommon.GetAliveList(m_iSrcSide, true, QuestCommon.CHECK_ORDER.REGULAR);
				for(int i=0;i<iAliveList.Count;i++)
				{
					int		iDstZenmaroidIdx	= iAliveList[i];
					// Walks condition type values 4 through 8 inclusive; a list index of -1 means
					// the condition is absent and is skipped.
					for(int iCondition=4;
							iCondition<=8;
							iCondition++ )
					{
						int	iListIdx	= QuestSkill.GetConditionListIdx(m_iSrcSide, iDstZenmaroidIdx, (Q_CONDITION_TYPE)iCondition);
						if(iListIdx == -1)
						{
							continue;
						}
						
						QuestSkill.RemoveCondition(m_iSrcSide, iDstZenmaroidIdx, (Q_CONDITION_TYPE)iCondition);
						QuestShowConditionFX.Remove(m_iSrcSide, iDstZenmaroidIdx, (Q_CONDITION_TYPE)iCondition, 1.0f);
						// Heal FX is switched on here and switched off for both sides in Do once
						// the removal FX has finished.
						QuestFX.Activate(QuestFX.goHeal[m_iSrcSide,iDstZenmaroidIdx], true);
						bAction	= true;
					}
				}
			}
			// No condition removed (failed roll or none present) ends the skill at once; the
			// repair sound below still plays.
			if(! bAction)
			{
				eRet	= Q_GAME_STATE_RET.NEXT;
			}
			ManagerSFX.Play(DataSFX.content.s19_repair);
			break;
		}
		case Q_SKILL.TYPE.relive:
		{
			// The first candidate whose coefficient is non-zero is taken; the break keeps i on it.
			List<int>	iCantactList	= QuestCommon.GetAliveList(m_iSrcSide, false, QuestCommon.CHECK_ORDER.ALL, false);
			float	fCoefSelf			= 0.0f;
			float	fCoefSub;
			int		i;
			for(i=0;i<iCantactList.Count;i++)
			{
				fCoefSelf	= QuestSkill.GetCoef(
								  m_skill.skill_type,
								  m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx,
								  QuestCommon.m_bEnemyCornered,
								  m_iSrcSide, iCantactList[i], 3, 
								  0.0f,
								  out fCoefSub
							  );
				
				if(fCoefSelf != 0.0f)
				{
					break;
				}
			}
			// If the loop ran out, fCoefSelf holds the last value tried, zero, and an empty list
			// also leaves it zero, so iCantactList[i] is read only after a break.
			if(fCoefSelf != 0.0f)
			{
				int	iDstOrder	= QuestCommon.GetZenmaroidOrderFromIdx(m_iSrcSide, iCantactList[i]);
				// At order 3 or beyond a switch to regular is tried first; if it reports CONTINUE
				// its animation runs and the relive starts in Do, otherwise the relive starts now.
				if(iDstOrder >= 3)
				{
					Q_GAME_STATE_RET	eRetChildLoad;
					eRetChildLoad	= QuestSwitchRegular.InitRelive(m_iSrcSide, iCantactList[i]);
					if(eRetChildLoad == Q_GAME_STATE_RET.CONTINUE)
					{
						m_iDstZenmaroidIdx	= iCantactList[i];
						m_eReliveState		= RELIVE_STATE.switch_regular;
					}
					else
					{
						QuestShowRelive.InitSkillRelive(m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx, iCantactList[i]);
						m_eReliveState		= RELIVE_STATE.relive;
					}
				}
				else
				{
					QuestShowRelive.InitSkillRelive(m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx, iCantactList[i]);
					m_eReliveState		= RELIVE_STATE.relive;
				}
			}
			else
			{
				eRet	= Q_GAME_STATE_RET.NEXT;
			}
			break;
		}
		case Q_SKILL.TYPE.reload_all:
		{
			float	fCoefSub;
			float	fCoefSelf	= QuestSkill.GetCoef(
								  m_skill.skill_type,
								  m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx,
								  QuestCommon.m_bEnemyCornered,
								  m_iSrcSide, m_iSrcZenmaroidIdx, 3, 
								  0.0f,
								  out fCoefSub
							  );
			// A zero coefficient skips the bar and reload entirely.
			if(fCoefSelf != 0.0f)
			{
				QuestSelectArm.AppearBar_Init(false);
				m_eReloadState	= RELOAD_STATE.appear_bar;
			}
			else
			{
				eRet	= Q_GAME_STATE_RET.NEXT;
			}
			break;
		}
		case Q_SKILL.TYPE.charge_lbgauge:
			// The gauge sequence's own return value is passed through unchanged.
			eRet	= QuestRaiseLBGauge.Init_ArmSkill_ChargeLBGauge(m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx);
			break;
		case Q_SKILL.TYPE.cheer_self_attack:
		case Q_SKILL.TYPE.cheer_self_graspability:
		{
			Q_CONDITION_TYPE	eCondition	= Q_CONDITION_TYPE.none;
			switch(m_skill.skill_type)
			{
				case Q_SKILL.TYPE.cheer_self_attack:		eCondition	= Q_CONDITION_TYPE.cheer_attack;		break;
				case Q_SKILL.TYPE.cheer_self_graspability:	eCondition	= Q_CONDITION_TYPE.cheer_graspability;	break;
			}
			float	fCoefSub;
			// GetCoef's return is used as the condition duration and its out value, truncated to
			// int, as the condition's second parameter. This branch never sets NEXT.
			float	fAdvanceSec			= 	QuestSkill.GetCoef(
												m_skill.skill_type,
												m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx,
												QuestCommon.m_bEnemyCornered,
												m_iSrcSide, m_iSrcZenmaroidIdx, 3,
												0.0f,
												out fCoefSub
											);
			QuestShowConditionFX.InitAndAdd(m_iSrcSide, m_iSrcZenmaroidIdx, eCondition, Q_COLOR_CODE.none, fAdvanceSec, (int)fCoefSub);

			QuestSkill.AddCondition(m_iSrcSide, m_iSrcZenmaroidIdx, eCondition, Q_COLOR_CODE.none, Q_BODY_TYPE.none, fAdvanceSec, (int)fCoefSub);

			break;
		}
		case Q_SKILL.TYPE.cheer_ally_attack:
		case Q_SKILL.TYPE.cheer_ally_graspability:
		{
			Q_CONDITION_TYPE	eCondition	= Q_CONDITION_TYPE.none;
			// GetCoef is asked about arm 0 for the attack cheer and arm index 3 for the
			// graspability cheer.
			int					iDstArmIdx	= 3;
			switch(m_skill.skill_type)
			{
				case Q_SKILL.TYPE.cheer_ally_attack:		eCondition	= Q_CONDITION_TYPE.cheer_attack;	iDstArmIdx	= 0;	break;
				case Q_SKILL.TYPE.cheer_ally_graspability:	eCondition	= Q_CONDITION_TYPE.cheer_graspability;	break;
			}
			QuestShowConditionFX.Init();
			List<int>	iAliveList	= QuestCommon.GetAliveList(m_iSrcSide, true, QuestCommon.CHECK_ORDER.REGULAR);
			bool	bAction	= false;
			for(int i=0;i<iAliveList.Count;i++)
			{
				int	iDstZenmaroidIdx	= iAliveList[i];
				float	fCoefSub;
				float	fAdvanceSec	= 	QuestSkill.GetCoef(
											m_skill.skill_type,
											m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx,
											QuestCommon.m_bEnemyCornered,
											m_iSrcSide, iDstZenmaroidIdx, iDstArmIdx,
											0.0f,
											out fCoefSub
										);
				// Allies with no positive duration get no condition; if none qualify the skill
				// ends with NEXT.
				if(fAdvanceSec > 0.0f)
				{
					// Color for every ally comes from skill param[2].
					Q_COLOR_CODE	eColorCode	= QuestSkill.GetColorCodeFromString(m_skill.param[2]);
					QuestShowConditionFX.Add(m_iSrcSide, iDstZenmaroidIdx, eCondition, eColorCode, fAdvanceSec, (int)fCoefSub);
					QuestSkill.AddCondition(m_iSrcSide, iDstZenmaroidIdx, eCondition, eColorCode, Q_BODY_TYPE.none, fAdvanceSec, (int)fCoefSub);
					bAction	= true;
				}
			}
			if(! bAction)
			{
				eRet	= Q_GAME_STATE_RET.NEXT;
			}
			break;
		}
		case Q_SKILL.TYPE.cheer_ally_defence:
		case Q_SKILL.TYPE.cheer_ally_resilience:
		{
			Q_CONDITION_TYPE	eCondition	= Q_CONDITION_TYPE.none;
			switch(m_skill.skill_type)
			{
				case Q_SKILL.TYPE.cheer_ally_defence:		eCondition	= Q_CONDITION_TYPE.cheer_defence;		break;
				case Q_SKILL.TYPE.cheer_ally_resilience:	eCondition	= Q_CONDITION_TYPE.cheer_resilience;		break;
			}
			QuestShowConditionFX.Init();
			List<int>	iAliveList	= QuestCommon.GetAliveList(m_iSrcSide, true, QuestCommon.CHECK_ORDER.REGULAR);
			bool	bAction	= false;
			for(int i=0;i<iAliveList.Count;i++)
			{
				int	iDstZenmaroidIdx	= iAliveList[i];
				float	fCoefSub;
				float	fAdvanceSec	= 	QuestSkill.GetCoef(
											m_skill.skill_type,
											m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx,
											QuestCommon.m_bEnemyCornered,
											m_iSrcSide, iDstZenmaroidIdx, 3,
											0.0f,
											out fCoefSub
										);
				if(fAdvanceSec > 0.0f)
				{
					Q_COLOR_CODE	eColorCode	= Q_COLOR_CODE.none;
					// Only when param[2] is "body-color" does param[3] give the color; otherwise
					// the condition carries none.
					if(m_skill.param[2] == "body-color")
					{
						eColorCode	= QuestSkill.GetColorCodeFromString(m_skill.param[3]);
					}
					QuestShowConditionFX.Add(m_iSrcSide, iDstZenmaroidIdx, eCondition, eColorCode, fAdvanceSec, (int)fCoefSub);
					QuestSkill.AddCondition(m_iSrcSide, iDstZenmaroidIdx, eCondition, eColorCode, Q_BODY_TYPE.none, fAdvanceSec, (int)fCoefSub);
					bAction	= true;
				}
			}
			if(! bAction)
			{
				eRet	= Q_GAME_STATE_RET.NEXT;
			}
			break;
		}
		case Q_SKILL.TYPE.steelize_self:
		{
			float	fCoefSub;
			float	fAdvanceSec	= 	QuestSkill.GetCoef(
											m_skill.skill_type,
											m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx,
											QuestCommon.m_bEnemyCornered,
											m_iSrcSide, m_iSrcZenmaroidIdx, 3,
											0.0f,
											out fCoefSub
										);
			// steelize_self is applied as the cheer_defence condition on the user itself.
			QuestShowConditionFX.InitAndAdd(m_iSrcSide, m_iSrcZenmaroidIdx, Q_CONDITION_TYPE.cheer_defence, Q_COLOR_CODE.none, fAdvanceSec, (int)fCoefSub);

			QuestSkill.AddCondition(m_iSrcSide, m_iSrcZenmaroidIdx, Q_CONDITION_TYPE.cheer_defence, Q_COLOR_CODE.none, Q_BODY_TYPE.none, fAdvanceSec, (int)fCoefSub);
			break;
		}
		case Q_SKILL.TYPE.freeze_color:
		{
			QuestShowConditionFX.Init();
			List<int>	iAliveList	= QuestCommon.GetAliveList(1-m_iSrcSide, true, QuestCommon.CHECK_ORDER.REGULAR);
			bool	bAction	= false;
			for(int i=0;i<iAliveList.Count;i++)
			{
				int	iDstZenmaroidIdx	= iAliveList[i];
				// Arms 0 to 2 are tried per enemy and the first with a positive duration wins, so
				// each enemy gets at most one freeze.
				for(int iArmIdx=0;iArmIdx<3;iArmIdx++)
				{
					float	fCoefSub;
					float	fAdvanceSec	= 	QuestSkill.GetCoef(
												m_skill.skill_type,
												m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx,
												QuestCommon.m_bEnemyCornered,
												 (1-m_iSrcSide), iDstZenmaroidIdx, iArmIdx,
												0.0f,
												out fCoefSub
											);
					if(fAdvanceSec > 0.0f)
					{
						// The frozen color comes from skill param[1].
						Q_COLOR_CODE	eColorCode	= QuestSkill.GetColorCodeFromString(m_skill.param[1]);
						QuestShowConditionFX.Add(1-m_iSrcSide, iDstZenmaroidIdx, Q_CONDITION_TYPE.freeze_color, eColorCode, fAdvanceSec, (int)fCoefSub);
						QuestSkill.AddCondition(1-m_iSrcSide, iDstZenmaroidIdx, Q_CONDITION_TYPE.freeze_color, eColorCode, Q_BODY_TYPE.none, fAdvanceSec, (int)fCoefSub);
						bAction	= true;
						break;
					}
				}
			}
			if(! bAction)
			{
				eRet	= Q_GAME_STATE_RET.NEXT;
			}
			break;
		}
		case Q_SKILL.TYPE.freeze_body:
		{
			// A single enemy, chosen by DicideTargetZenmaroidIdx, is targeted; the result is
			// applied without a NEXT check.
			int	iDstZenmaroidIdx	= QuestSelectArm.DicideTargetZenmaroidIdx(1-m_iSrcSide);
			float	fCoefSub;
			float	fAdvanceSec	= 	QuestSkill.GetCoef(
										m_skill.skill_type,
										m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx,
										QuestCommon.m_bEnemyCornered,
										 (1-m_iSrcSide), iDstZenmaroidIdx, 3,
										0.0f,
										out fCoefSub
									);
			QuestShowConditionFX.InitAndAdd(1-m_iSrcSide, iDstZenmaroidIdx, Q_CONDITION_TYPE.freeze_body, Q_COLOR_CODE.none, fAdvanceSec, (int)fCoefSub);

			QuestSkill.AddCondition(1-m_iSrcSide, iDstZenmaroidIdx, Q_CONDITION_TYPE.freeze_body, Q_COLOR_CODE.none, Q_BODY_TYPE.none, fAdvanceSec, (int)fCoefSub);
			break;
		}
		case Q_SKILL.TYPE.jeer_enemy_attack:
		{
			QuestShowConditionFX.Init();
			List<int>	iAliveList	= QuestCommon.GetAliveList(1-m_iSrcSide, true, QuestCommon.CHECK_ORDER.REGULAR);
			bool	bAction	= false;
			for(int i=0;i<iAliveList.Count;i++)
			{
				int	iDstZenmaroidIdx	= iAliveList[i];
				for(int iArmIdx=0;iArmIdx<3;iArmIdx++)
				{
					float	fCoefSub;
					float	fAdvanceSec	= 	QuestSkill.GetCoef(
											m_skill.skill_type,
											m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx,
											QuestCommon.m_bEnemyCornered,
											 (1-m_iSrcSide), iDstZenmaroidIdx, iArmIdx,
											0.0f,
											out fCoefSub
										);
					if(fAdvanceSec > 0.0f)
					{
						Q_COLOR_CODE	eColorCode	= QuestSkill.GetColorCodeFromString(m_skill.param[2]);
						// A param[2] that gives no color makes a plain jeer_attack; any color
						// makes the color-specific jeer.
						if(eColorCode == Q_COLOR_CODE.none)
						{
							QuestShowConditionFX.Add(1-m_iSrcSide, iDstZenmaroidIdx, Q_CONDITION_TYPE.jeer_attack, eColorCode, fAdvanceSec, (int)fCoefSub);
							QuestSkill.AddCondition(1-m_iSrcSide, iDstZenmaroidIdx, Q_CONDITION_TYPE.jeer_attack, eColorCode, Q_BODY_TYPE.none, fAdvanceSec, (int)fCoefSub);
						}
						else
						{
							QuestShowConditionFX.Add(1-m_iSrcSide, iDstZenmaroidIdx, Q_CONDITION_TYPE.jeer_color_attack, eColorCode, fAdvanceSec, (int)fCoefSub);
							QuestSkill.AddCondition(1-m_iSrcSide, iDstZenmaroidIdx, Q_CONDITION_TYPE.jeer_color_attack, eColorCode, Q_BODY_TYPE.none, fAdvanceSec, (int)fCoefSub);
						}
						bAction	= true;
						break;
					}
				}
			}
			if(! bAction)
			{
				eRet	= Q_GAME_STATE_RET.NEXT;
			}
			break;
		}
		case Q_SKILL.TYPE.jeer_enemy_defence:
		{
			QuestShowConditionFX.Init();
			List<int>	iAliveList	= QuestCommon.GetAliveList((1-m_iSrcSide), true, QuestCommon.CHECK_ORDER.REGULAR);
			bool	bAction	= false;
			for(int i=0;i<iAliveList.Count;i++)
			{
				int	iDstZenmaroidIdx	= iAliveList[i];
				float	fCoefSub;
				float	fAdvanceSec	= 	QuestSkill.GetCoef(
											m_skill.skill_type,
											m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx,
											QuestCommon.m_bEnemyCornered,
											 (1-m_iSrcSide), iDstZenmaroidIdx, 3,
											0.0f,
											out fCoefSub
										);
				// Same pattern as the cheer branches but on the opposing side, with param[2]
				// giving the color.
				if(fAdvanceSec > 0.0f)
				{
					Q_COLOR_CODE	eColorCode	= QuestSkill.GetColorCodeFromString(m_skill.param[2]);
					QuestShowConditionFX.Add(1-m_iSrcSide, iDstZenmaroidIdx, Q_CONDITION_TYPE.jeer_defence, eColorCode, fAdvanceSec, (int)fCoefSub);
					QuestSkill.AddCondition(1-m_iSrcSide, iDstZenmaroidIdx, Q_CONDITION_TYPE.jeer_defence, eColorCode, Q_BODY_TYPE.none, fAdvanceSec, (int)fCoefSub);
					bAction	= true;
				}
			}
			if(! bAction)
			{
				eRet	= Q_GAME_STATE_RET.NEXT;
			}
			break;
		}
		}
		return(eRet);
	}

	// -------------------------------------
	// Do
	// -------------------------------------
	public static Q_GAME_STATE_RET Do()
	{
		// Steps the running effect once. Returns CONTINUE while it is still playing, NEXT when
		// done, in which case End runs before returning.
		Q_GAME_STATE_RET	eRet	= Q_GAME_STATE_RET.CONTINUE;
		switch(m_skill.skill_type)
		{
			case Q_SKILL.TYPE.damage_simple:
				eRet	= QuestShowArmSkillAttack.Do();
				break;
			case Q_SKILL.TYPE.damage_support:
				eRet	= QuestShowArmSkillAttack.Do();
				break;
			case Q_SKILL.TYPE.damage_antiyellow:
				eRet	= QuestShowCommonAttack.Do();
				break;
			case Q_SKILL.TYPE.damage_devil:
			{
				if(m_eDamageDevilState == DAMAGE_DEVIL_STATE.self_damage)
				{
					Q_GAME_STATE_RET	eRetChildSub	= QuestRepair.Do();
					if(eRetChildSub == Q_GAME_STATE_RET.NEXT)
					{
						// When the self-damage repair finishes the attack is set up; this call
						// still returns CONTINUE and the attack's Do runs from the next call on.
						QuestShowArmSkill.m_iDstZenmaroidIdx_ForLeaderSkillAfterDead = QuestShowArmSkillAttack.InitSkillDamageDevil(m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx, m_fCoefForDamageDevil);
						m_eDamageDevilState	= DAMAGE_DEVIL_STATE.attack;
					}
				}
				else
				{
					eRet	= QuestShowArmSkillAttack.Do();
				}
				break;
			}
			case Q_SKILL.TYPE.recover_self:
			case Q_SKILL.TYPE.recover_ally:
				eRet	= QuestRepair.Do();
				break;
			case Q_SKILL.TYPE.refresh_ally:
			{
				// Until the 1 s delay from Init passes, nothing is stepped and CONTINUE is
				// returned.
				if(QuestCommon.m_fTimerSec >= m_fStartSec)
				{
					eRet	= QuestShowConditionFX.Do();
					if(eRet == Q_GAME_STATE_RET.NEXT)
					{
						// Heal FX was enabled only on the source side, but both sides' alive
						// members are cleared.
						for(int iSide=0;iSide<2;iSide++)
						{
							m_iAliveList	= QuestCommon.GetAliveList(iSide, true, QuestCommon.CHECK_ORDER.REGULAR);
							for(int i=0;i<m_iAliveList.Count;i++)
							{
								int	iZenmaroidIdx	= m_iAliveList[i];
								QuestFX.Activate(QuestFX.goHeal[iSide,iZenmaroidIdx], false);
							}
						}
					}
				}
				break;
			}
			case Q_SKILL.TYPE.relive:
			{
				if(m_eReliveState == RELIVE_STATE.switch_regular)
				{
					Q_GAME_STATE_RET	eRetChildSub	= QuestSwitchRegular.Do();
					if(eRetChildSub == Q_GAME_STATE_RET.NEXT)
					{
						// The relive starts only after the switch finishes, using the target saved
						// in Init.
						QuestShowRelive.InitSkillRelive(m_iSrcSide, m_iSrcZenmaroidIdx, m_iSrcArmIdx, m_iDstZenmaroidIdx);
						m_eReliveState		= RELIVE_STATE.relive;
					}
				}
				else
				{
					eRet	= QuestShowRelive.Do();

				}
				break;
			}
			case Q_SKILL.TYPE.reload_all:
			{
				if(m_eReloadState == RELOAD_STATE.appear_bar)
				{
					Q_GAME_STATE_RET	eRetChildSub	= QuestSelectArm.AppearBar_Do();
					if(eRetChildSub == Q_GAME_STATE_RET.NEXT)
					{
						m_iAliveList	= QuestCommon.GetAliveList(m_iSrcSide, true, QuestCommon.CHECK_ORDER.REGULAR);
						// Side 0 gets the timed on-screen reload; any other side has its bullets
						// refilled at once and the skill ends without the animation.
						if(m_iSrcSide == 0)
						{
							m_fStartSec			= QuestCommon.m_fTimerSec;
							m_fDisappearEndSec	= QuestCommon.m_fTimerSec + 0.5f;
							m_fEndSec			= QuestCommon.m_fTimerSec + 1.5f;
							m_bReloadSEDone		= false;
							m_eReloadState		= RELOAD_STATE.reload;
						}
						else
						{
							for(int i=0;i<m_iAliveList.Count;i++)
							{
								int	iDstZenmaroidIdx	= m_iAliveList[i];
								for(int iDstArmIdx=0;iDstArmIdx<3;iDstArmIdx++)
								{
									Q_ZENMAROID_ARM	arm	= QuestCommon.GetZenmaroidArm(m_iSrcSide, iDstZenmaroidIdx, iDstArmIdx);
									if(arm != null)
									{
										// Refill sets the current count to the arm's full count.
										arm.bullets_now	= arm.bullets;
									}
								}
							}
							eRet					= Q_GAME_STATE_RET.NEXT;
						}
					}
				}
				else if(QuestTimer.IsBetween(m_fStartSec, m_fDisappearEndSec))
				{
					// Fade-out window: progress fRate drives alpha 1 - fRate on the used-arm
					// overlay and bullet numbers.
					bool	bAction	= false;
					float	fRate	= oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fStartSec, m_fDisappearEndSec, oCommon.ACCEL.NONE, 0);
					for(int i=0;i<m_iAliveList.Count;i++)
					{
						int	iDstZenmaroidIdx	= m_iAliveList[i];
						int	iOrder				= QuestCommon.GetZenmaroidOrderFromIdx(m_iSrcSide, iDstZenmaroidIdx);
						for(int iDstArmIdx=0;iDstArmIdx<3;iDstArmIdx++)
						{
							Q_ZENMAROID_ARM	arm	= QuestCommon.GetZenmaroidArm(m_iSrcSide, iDstZenmaroidIdx, iDstArmIdx);
							if(arm == null)
							{
								continue;
							}
							// Full arms are skipped; if every arm is full, bAction stays false and
							// the skill ends here without refilling or fading in.
							if(arm.bullets_now == arm.bullets)
							{
								continue;
							}
							// A current count of -1 gets the reload sprite shown on its used-arm
							// button.
							if(arm.bullets_now == -1)
							{
								oCommon.SetUISprite(QuestObj.goBtnUsedArm[iOrder,iDstArmIdx], "btn_weapon_reroad");
								QuestObj.goBtnUsedArm[iOrder,iDstArmIdx].SetActive(true);
								oCommon.SetUISpriteColor(QuestObj.goBtnUsedArm[iOrder,iDstArmIdx], 1.0f, 1.0f, 1.0f, 1.0f-fRate);
							}
							QuestSelectArm.SetArmBtnSprite(QuestObj.goBtnArm[iOrder,iDstArmIdx], QuestSelectArm.m_sArmBtnState[iOrder,iDstArmIdx].strSpriteName);
							QuestUISpriteNumber.SetColor(QuestObj.goArmBullets[iOrder,iDstArmIdx], 1.0f, 1.0f, 1.0f, 1.0f-fRate);
							bAction	= true;
						}
					}
					if(bAction)
					{
						// The sound is played on the first frame with work, then suppressed for
						// the rest of the window.
						if(! m_bReloadSEDone)
						{
							m_bReloadSEDone	= true;
							ManagerSFX.Play(DataSFX.content.s29_reload);
						}
					}
					else
					{
						eRet	= Q_GAME_STATE_RET.NEXT;
					}
				}
				else if(QuestTimer.IsBetween(m_fDisappearEndSec, m_fEndSec))
				{
					// Fade-in window: the overlay is hidden and reset to full alpha, and the full
					// bullet count is shown with alpha rising with fRate.
					float	fRate	= oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fDisappearEndSec, m_fEndSec, oCommon.ACCEL.NONE, 0);
					for(int i=0;i<m_iAliveList.Count;i++)
					{
						int	iDstZenmaroidIdx	= m_iAliveList[i];
						int	iOrder				= QuestCommon.GetZenmaroidOrderFromIdx(m_iSrcSide, iDstZenmaroidIdx);
						for(int iDstArmIdx=0;iDstArmIdx<3;iDstArmIdx++)
						{
							Q_ZENMAROID_ARM	arm	= QuestCommon.GetZenmaroidArm(m_iSrcSide, iDstZenmaroidIdx, iDstArmIdx);
							if(arm == null)
							{
								continue;
							}
							// bullets_now is not yet changed for side 0, so the same arms still
							// pass this check as in the fade-out window.
							if(arm.bullets_now == arm.bullets)
							{
								continue;
							}
							QuestObj.goBtnUsedArm[iOrder,iDstArmIdx].SetActive(false);
							oCommon.SetUISpriteColor(QuestObj.goBtnUsedArm[iOrder,iDstArmIdx], 1.0f, 1.0f, 1.0f, 1.0f);

							QuestUISpriteNumber.Set(QuestObj.goArmBullets[iOrder,iDstArmIdx], (int)arm.bullets);
							QuestUISpriteNumber.SetColor(QuestObj.goArmBullets[iOrder,iDstArmIdx], 1.0f, 1.0f, 1.0f, fRate);
						}
					}
				}
				else if(QuestTimer.IsBetween(m_fEndSec))
				{
					// Final step commits the refill and restores full alpha; only here do side 0's
					// arms get bullets_now equal to bullets.
					for(int i=0;i<m_iAliveList.Count;i++)
					{
						int	iDstZenmaroidIdx	= m_iAliveList[i];
						int	iOrder				= QuestCommon.GetZenmaroidOrderFromIdx(m_iSrcSide, iDstZenmaroidIdx);
						for(int iDstArmIdx=0;iDstArmIdx<3;iDstArmIdx++)
						{
							Q_ZENMAROID_ARM	arm	= QuestCommon.GetZenmaroidArm(m_iSrcSide, iDstZenmaroidIdx, iDstArmIdx);
							if(arm == null)
							{
								continue;
							}
							if(arm.bullets_now == arm.bullets)
							{
								continue;
							}
							arm.bullets_now	= arm.bullets;
							QuestUISpriteNumber.SetColor(QuestObj.goArmBullets[iOrder,iDstArmIdx], 1.0f, 1.0f, 1.0f, 1.0f);
						}
					}
					eRet	= Q_GAME_STATE_RET.NEXT;
				}
				break;
			}
			case Q_SKILL.TYPE.charge_lbgauge:
				eRet	= QuestRaiseLBGauge.Do();
				break;
			case Q_SKILL.TYPE.cheer_self_attack:
			case Q_SKILL.TYPE.cheer_self_graspability:
			case Q_SKILL.TYPE.cheer_ally_attack:
			case Q_SKILL.TYPE.cheer_ally_graspability:
			case Q_SKILL.TYPE.cheer_ally_defence:
			case Q_SKILL.TYPE.cheer_ally_resilience:
			case Q_SKILL.TYPE.steelize_self:
			case Q_SKILL.TYPE.freeze_color:
			case Q_SKILL.TYPE.freeze_body:
			case Q_SKILL.TYPE.jeer_enemy_attack:
			case Q_SKILL.TYPE.jeer_enemy_defence:
				// Condition-based skills only need the condition FX to finish.
				eRet	= QuestShowConditionFX.Do();
				break;
		}
		// End runs just once, on the call that finishes the effect.
		if(eRet == Q_GAME_STATE_RET.NEXT)
		{
			End();
		}
		return(eRet);
	}

	// -------------------------------------
	// End
	// -------------------------------------
	private static void End()
	{
		// For each side whose current target zenmaroid is no longer alive, a new target is chosen
		// before sight order and arm buttons are refreshed; reload_all also closes the bar opened
		// in Init.
		for(int i=0;i<2;i++)
		{
			if(! QuestCommon.IsAlive(i, QuestCommon.m_iTargetZenmaroidIdx[i]))
			{
				QuestCommon.m_iTargetZenmaroidIdx[i]	= QuestSelectArm.DicideTargetZenmaroidIdx(i);
			}
		}
		QuestSelectArm.SetSightOrder(true);
		QuestSelectArm.SetArmBtnAll();
		if(m_skill.skill_type == Q_SKILL.TYPE.reload_all)
		{
			QuestSelectArm.AppearBar_End();
		}
	}
}
