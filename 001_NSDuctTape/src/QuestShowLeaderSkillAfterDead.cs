/// <summary>
/// Drives a fixed chain of follow-up effects for a unit found dead: two revive showings through
/// QuestShowRelive, two catharsis HP repairs through QuestRepair, then two revenge-HP attacks
/// through QuestShowCommonAttack. Init records the target and rewinds the chain, and Do is then
/// called repeatedly; it returns CONTINUE while a stage is still running. Each stage has an _INIT
/// state that starts a sub-sequence and a running state that polls that sub-sequence's Do until it
/// returns NEXT. All state is static, so only one chain can be in progress at a time.
/// </summary>
public class QuestShowLeaderSkillAfterDead
{
	/// <summary>
	/// States come in pairs; each _INIT state starts its sub-sequence and moves to the matching
	/// running state within the same Do call.
	/// </summary>
	private enum STATE
	{
		SURVIVE_LEADER_INIT,
		SURVIVE_LEADER,
		SURVIVE_INIT,
		SURVIVE,
		CATHARSIS_HP_BY_LEADER_INIT,
		CATHARSIS_HP_BY_LEADER,
		CATHARSIS_HP_BY_SUPPORTER_INIT,
		CATHARSIS_HP_BY_SUPPORTER,
		REVENGE_HP_BY_LEADER_INIT,
		REVENGE_HP_BY_LEADER,
		REVENGE_HP_BY_SUPPORTER_INIT,
		REVENGE_HP_BY_SUPPORTER
	}

	private static QuestShowLeaderSkillAfterDead.STATE m_eState;

	/// <summary>
	/// When set during a pass, Do's while loop handles the new state in the same call instead of
	/// waiting for the next call.
	/// </summary>
	private static bool m_bLoop;

	private static int m_iTargetSide;

	/// <summary>
	/// A value of -1 means there is nothing to show, and Do returns NEXT immediately.
	/// </summary>
	private static int m_iTargetZenmaroidIdx;

	public static void Init(int iTargetSide, int iTargetZenmaroidIdx)
	{
		// Only a dead target is recorded. A living target stores -1 for both fields, so the whole
		// chain is skipped.
		if (!QuestCommon.IsAlive(iTargetSide, iTargetZenmaroidIdx))
		{
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"QuestShowLeaderSkillAfterDead.Init(",
				iTargetSide,
				",",
				iTargetZenmaroidIdx,
				") dead"
			}));
			QuestShowLeaderSkillAfterDead.m_iTargetSide = iTargetSide;
			QuestShowLeaderSkillAfterDead.m_iTargetZenmaroidIdx = iTargetZenmaroidIdx;
		}
		else
		{
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"QuestShowLeaderSkillAfterDead.Init(",
				iTargetSide,
				",",
				iTargetZenmaroidIdx,
				") alive"
			}));
			QuestShowLeaderSkillAfterDead.m_iTargetSide = -1;
			QuestShowLeaderSkillAfterDead.m_iTargetZenmaroidIdx = -1;
		}
		// The state is reset in both branches, so calling Init again always restarts the chain
		// from its first stage.
		QuestShowLeaderSkillAfterDead.m_eState = QuestShowLeaderSkillAfterDead.STATE.SURVIVE_LEADER_INIT;
	}

	public static Q_GAME_STATE_RET Do()
	{
		Q_GAME_STATE_RET result = Q_GAME_STATE_RET.CONTINUE;
		// For example, Init(1, 2) on a living unit stores -1 here, so Do returns NEXT without
		// starting any sub-sequence.
		if (QuestShowLeaderSkillAfterDead.m_iTargetZenmaroidIdx == -1)
		{
			return Q_GAME_STATE_RET.NEXT;
		}
		QuestShowLeaderSkillAfterDead.m_bLoop = true;
		while (QuestShowLeaderSkillAfterDead.m_bLoop)
		{
			QuestShowLeaderSkillAfterDead.m_bLoop = false;
			switch (QuestShowLeaderSkillAfterDead.m_eState)
			{
			case QuestShowLeaderSkillAfterDead.STATE.SURVIVE_LEADER_INIT:
				QuestShowRelive.InitSkillSurviveLeader(QuestShowLeaderSkillAfterDead.m_iTargetSide, QuestShowLeaderSkillAfterDead.m_iTargetZenmaroidIdx, QuestShowRelive.REPAIR_HP_TYPE.value, 1f);
				// Looping here means QuestShowRelive.Do is first polled in the same call that
				// started it.
				QuestShowLeaderSkillAfterDead.ChangeState(QuestShowLeaderSkillAfterDead.STATE.SURVIVE_LEADER, true);
				break;
			case QuestShowLeaderSkillAfterDead.STATE.SURVIVE_LEADER:
			{
				Q_GAME_STATE_RET q_GAME_STATE_RET = QuestShowRelive.Do();
				if (q_GAME_STATE_RET == Q_GAME_STATE_RET.NEXT)
				{
					// The one-argument overload does not loop, so the next _INIT stage only starts
					// on the following Do call, and this call returns CONTINUE.
					QuestShowLeaderSkillAfterDead.ChangeState(QuestShowLeaderSkillAfterDead.STATE.SURVIVE_INIT);
				}
				break;
			}
			case QuestShowLeaderSkillAfterDead.STATE.SURVIVE_INIT:
				QuestShowRelive.InitSkillSurvive(QuestShowLeaderSkillAfterDead.m_iTargetSide, QuestShowLeaderSkillAfterDead.m_iTargetZenmaroidIdx, QuestShowRelive.REPAIR_HP_TYPE.value, 1f);
				QuestShowLeaderSkillAfterDead.ChangeState(QuestShowLeaderSkillAfterDead.STATE.SURVIVE, true);
				break;
			case QuestShowLeaderSkillAfterDead.STATE.SURVIVE:
			{
				Q_GAME_STATE_RET q_GAME_STATE_RET = QuestShowRelive.Do();
				if (q_GAME_STATE_RET == Q_GAME_STATE_RET.NEXT)
				{
					QuestShowLeaderSkillAfterDead.ChangeState(QuestShowLeaderSkillAfterDead.STATE.CATHARSIS_HP_BY_LEADER_INIT);
				}
				break;
			}
			case QuestShowLeaderSkillAfterDead.STATE.CATHARSIS_HP_BY_LEADER_INIT:
				QuestRepair.Init(QuestRepair.REPAIR_BY.leader_skill_catharsis_hp, QuestShowLeaderSkillAfterDead.m_iTargetSide);
				QuestShowLeaderSkillAfterDead.ChangeState(QuestShowLeaderSkillAfterDead.STATE.CATHARSIS_HP_BY_LEADER, true);
				break;
			case QuestShowLeaderSkillAfterDead.STATE.CATHARSIS_HP_BY_LEADER:
			{
				Q_GAME_STATE_RET q_GAME_STATE_RET = QuestRepair.Do();
				if (q_GAME_STATE_RET == Q_GAME_STATE_RET.NEXT)
				{
					QuestShowLeaderSkillAfterDead.ChangeState(QuestShowLeaderSkillAfterDead.STATE.CATHARSIS_HP_BY_SUPPORTER_INIT);
				}
				break;
			}
			case QuestShowLeaderSkillAfterDead.STATE.CATHARSIS_HP_BY_SUPPORTER_INIT:
				QuestRepair.Init(QuestRepair.REPAIR_BY.supporter_skill_catharsis_hp, QuestShowLeaderSkillAfterDead.m_iTargetSide);
				QuestShowLeaderSkillAfterDead.ChangeState(QuestShowLeaderSkillAfterDead.STATE.CATHARSIS_HP_BY_SUPPORTER, true);
				break;
			case QuestShowLeaderSkillAfterDead.STATE.CATHARSIS_HP_BY_SUPPORTER:
			{
				Q_GAME_STATE_RET q_GAME_STATE_RET = QuestRepair.Do();
				if (q_GAME_STATE_RET == Q_GAME_STATE_RET.NEXT)
				{
					QuestShowLeaderSkillAfterDead.ChangeState(QuestShowLeaderSkillAfterDead.STATE.REVENGE_HP_BY_LEADER_INIT);
				}
				break;
			}
			case QuestShowLeaderSkillAfterDead.STATE.REVENGE_HP_BY_LEADER_INIT:
				// The leader stage passes 0 as the second argument, and the supporter stage below
				// passes 6. Apart from that, the two stages are the same.
				QuestShowCommonAttack.InitSkillRevengeHp(QuestShowLeaderSkillAfterDead.m_iTargetSide, 0, QuestShowLeaderSkillAfterDead.m_iTargetZenmaroidIdx);
				QuestShowLeaderSkillAfterDead.ChangeState(QuestShowLeaderSkillAfterDead.STATE.REVENGE_HP_BY_LEADER, true);
				break;
			case QuestShowLeaderSkillAfterDead.STATE.REVENGE_HP_BY_LEADER:
			{
				Q_GAME_STATE_RET q_GAME_STATE_RET = QuestShowCommonAttack.Do();
				if (q_GAME_STATE_RET == Q_GAME_STATE_RET.NEXT)
				{
					QuestShowLeaderSkillAfterDead.ChangeState(QuestShowLeaderSkillAfterDead.STATE.REVENGE_HP_BY_SUPPORTER_INIT);
				}
				break;
			}
			case QuestShowLeaderSkillAfterDead.STATE.REVENGE_HP_BY_SUPPORTER_INIT:
				QuestShowCommonAttack.InitSkillRevengeHp(QuestShowLeaderSkillAfterDead.m_iTargetSide, 6, QuestShowLeaderSkillAfterDead.m_iTargetZenmaroidIdx);
				QuestShowLeaderSkillAfterDead.ChangeState(QuestShowLeaderSkillAfterDead.STATE.REVENGE_HP_BY_SUPPORTER, true);
				break;
			case QuestShowLeaderSkillAfterDead.STATE.REVENGE_HP_BY_SUPPORTER:
			{
				Q_GAME_STATE_RET q_GAME_STATE_RET = QuestShowCommonAttack.Do();
				if (q_GAME_STATE_RET == Q_GAME_STATE_RET.NEXT)
				{
					// This is the only place result changes. If the target is on side 1 and unit
					// (0, 0) is no longer alive after the revenge attacks, the chain ends in LOSE.
					// Otherwise it ends in NEXT.
					if (QuestShowLeaderSkillAfterDead.m_iTargetSide == 1 && !QuestCommon.IsAlive(0, 0))
					{
						// The lose reason depends on whether the chain was entered while the
						// player's battle attack was being shown.
						if (QuestCommon.m_eQuestState == Q_GAME_STATE.SHOW_BATTLE_PLAYER)
						{
							QuestCommon.m_eLoseBecause = QuestCommon.LOSE_BECAUSE.revengeHP_AfterPlayerAttack;
						}
						else
						{
							QuestCommon.m_eLoseBecause = QuestCommon.LOSE_BECAUSE.revengeHP_AfterPlayerArmSkill;
						}
						result = Q_GAME_STATE_RET.LOSE;
					}
					else
					{
						result = Q_GAME_STATE_RET.NEXT;
					}
				}
				break;
			}
			}
		}
		// After LOSE or NEXT the state stays at REVENGE_HP_BY_SUPPORTER, so Init must be called
		// before the chain can run again.
		return result;
	}

	/// <summary>
	/// This overload always clears the loop flag, so the caller's switch pass ends and control
	/// returns to Do's caller.
	/// </summary>
	private static void ChangeState(QuestShowLeaderSkillAfterDead.STATE eState)
	{
		QuestShowLeaderSkillAfterDead.ChangeState(eState, false);
	}

	private static void ChangeState(QuestShowLeaderSkillAfterDead.STATE eState, bool bLoop)
	{
		QuestShowLeaderSkillAfterDead.m_eState = eState;
		QuestShowLeaderSkillAfterDead.m_bLoop = bLoop;
	}
}
