/*
 * Plays one attack turn's presentation as a state machine that Do advances once per call. Init
 * resets the shared flags and must run before the first Do of each turn. A state that calls
 * ChangeState with the loop flag is followed by the next state in the same call; any other state
 * ends the call, and Do returns CONTINUE. The normal path moves forward, plays the selected arms
 * one by one through QuestShow1WeaponAttack, and may branch to launch-up, fall-down, death and the
 * after-death leader skill. It then moves back and may add a supporter attack. Do returns NEXT
 * when the turn is over, or LOSE when the after-death skill reported LOSE.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestShowBattle
{
	public enum STATE {
		GO_FORWARD_ZENMAROID_INIT = 0,
		GO_FORWARD_ZENMAROID,
		SWITCH_ZENMAROID_INIT,
		SWITCH_ZENMAROID,
		SHOW_1WEAPON_ATTACK_INIT,
		SHOW_1WEAPON_ATTACK,
		WAIT_1WEAPON_ATTACK_EFFECT,
		SHOW_LAUNCH_UP_INIT,
		SHOW_LAUNCH_UP,
		SHOW_FALL_DOWN_INIT,
		SHOW_FALL_DOWN,
		SHOW_DIE_INIT,
		SHOW_DIE,
		SHOW_LEADER_SKILL_AFTER_DEAD_INIT,
		SHOW_LEADER_SKILL_AFTER_DEAD,
		GO_BACK_ZENMAROID_INIT,
		GO_BACK_ZENMAROID,
		SUPPORTER_GO_FORWARD_ZENMAROID_INIT,
		SUPPORTER_GO_FORWARD_ZENMAROID,
		SUPPORTER_SHOW_ATTACK_INIT,
		SUPPORTER_SHOW_ATTACK,
		SUPPORTER_WAIT_ATTACK_EFFECT,
	};

	/// <summary>
	/// Current step. It is public so that other code can read where the turn is.
	/// </summary>
	public static STATE m_eState = 0;

	static float m_fZenmaroidMoveStartSec;
	static float m_fZenmaroidMoveEndSec;

	static float m_fZenmaroidDieStartSec;

	static float m_fExplosionSEStartSec;
	static float m_fZenmaroidDieBlinkEndSec;
	static float m_fZenmaroidDieEndSec;

	static float m_fZenmaroidRepairStartSec;
	static float m_fZenmaroidRepairEndSec;

	/// <summary>
	/// Position snapshot from BackupZenmaroidPos, retaken each time a 0.5 s move window is set.
	/// </summary>
	public static Vector2[,] m_posZenmaroid = null;

	/// <summary>
	/// Stops the death sequence from running twice for the same target. Init clears it, and so does
	/// the supporter when it switches to a new target.
	/// </summary>
	static bool m_bShowDieDone;

	/// <summary>
	/// Set by ChangeState. Do clears it before each pass, so only a state that chains with true
	/// runs another pass in the same call.
	/// </summary>
	static bool m_bLoop;

	/// <summary>
	/// Result of the after-death leader skill, which GO_BACK_ZENMAROID checks for LOSE. Init sets
	/// it to NEXT, so a turn with no death cannot end in LOSE.
	/// </summary>
	static Q_GAME_STATE_RET m_eLeaderSkillAfterDeadRet;

	/// <summary>
	/// Two entries, one alive list per side, refreshed whenever a move window starts.
	/// </summary>
	static List<int>[] m_iAliveList;

	/// <summary>
	/// Effect number and size start at -1 until an attack records real values. Do passes them to
	/// DeactivateAttack when it finishes.
	/// </summary>
	public static void Init()
	{
		QuestBattleCommon.m_iAttackEffectNo = -1;
		QuestBattleCommon.m_iAttackEffectSize = -1;

		QuestCommon.m_bLaunchedThisAttackTurn = false;

		m_bShowDieDone = false;

		// The two-slot array is created once and kept across turns; only its entries are replaced.
		if (m_iAliveList == null) {
			m_iAliveList = new List<int>[2];
		}

		m_eLeaderSkillAfterDeadRet = Q_GAME_STATE_RET.NEXT;

		m_eState = STATE.GO_FORWARD_ZENMAROID_INIT;
	}

	/// <summary>
	/// Call once per frame after Init. Each pass of the loop handles one state. INIT states chain
	/// with true, so one call can run several steps, for example SHOW_1WEAPON_ATTACK_INIT followed
	/// straight away by the first SHOW_1WEAPON_ATTACK frame.
	/// </summary>
	public static Q_GAME_STATE_RET Do()
	{
		Q_GAME_STATE_RET eRet = Q_GAME_STATE_RET.CONTINUE;

		int iSide;

		m_bLoop = true;
		while (m_bLoop == true) {

			m_bLoop = false;

			switch (m_eState) {

			case STATE.GO_FORWARD_ZENMAROID_INIT:
				// No arms were selected for the attacking side. Outside the now limit-break state
				// the turn goes on to the supporter check; inside it, the turn ends at once.
				if (QuestCommon.m_sSelectedArm[QuestCommon.m_iAttackSide].Count <= 0) {

					if (QuestCommon.m_eLBState != QuestCommon.LB_STATE.now) {
						ChangeState(STATE.SUPPORTER_GO_FORWARD_ZENMAROID_INIT);
					} else {
						eRet = Q_GAME_STATE_RET.NEXT;
					}

				} else if (QuestCommon.m_iAttackSide == 0 &&
					QuestCommon.m_iLaunchLevelNow >= 1 &&
					QuestCommon.m_sSelectedArm[QuestCommon.m_iAttackSide].Count <= QuestCommon.GetLastLaunchedAttackTurn() + 1) {

					// Reached when side 0 is launched and the arm count is no more than the last
					// launched attack turn plus one. For example, 3 arms and a last launched turn
					// of 2 give 3 <= 3. The fall-down is shown unless the now limit-break state is
					// still running, in which case the turn ends.
					if (QuestCommon.m_eLBState != QuestCommon.LB_STATE.now ||
						QuestBattleCommon.IsLimitBreakEnd() == true) {
						ChangeState(STATE.SHOW_FALL_DOWN_INIT);
					} else {
						eRet = Q_GAME_STATE_RET.NEXT;
					}

				} else {

					// At launch level 0 the attacker is on the ground, so a 0.5 s move window is
					// timed from now, and positions and alive lists are captured first. When
					// launched, the move is skipped.
					if (QuestCommon.m_iLaunchLevelNow == 0) {

						m_fZenmaroidMoveStartSec = QuestCommon.m_fTimerSec;
						m_fZenmaroidMoveEndSec = m_fZenmaroidMoveStartSec + 0.5f;//通常攻撃移動
						m_posZenmaroid = QuestBattleCommon.BackupZenmaroidPos();

						for (iSide=0; iSide<2; iSide++) {
							m_iAliveList[iSide] = QuestCommon.GetAliveList(iSide, true, QuestCommon.CHECK_ORDER.REGULAR);
						}

						ChangeState(STATE.GO_FORWARD_ZENMAROID, true);

					} else {
						ChangeState(STATE.SHOW_1WEAPON_ATTACK_INIT);
					}

				}
				break;

			case STATE.GO_FORWARD_ZENMAROID:
				{
					Q_GAME_STATE_RET eSubRet = Q_GAME_STATE_RET.NEXT;

					if (eSubRet == Q_GAME_STATE_RET.NEXT) {
						QuestBattleCommon.ForceDeactivateEffects();
						ChangeState(STATE.SHOW_1WEAPON_ATTACK_INIT);
					}
				}
				break;

			case STATE.SWITCH_ZENMAROID_INIT:
				// Runs after each arm's attack to choose the next step. XOR with 1 gives the other
				// side, so attack side 0 targets side 1 and side 1 targets side 0.
				if (QuestCommon.m_iAttackSide == 0 &&
					QuestCommon.m_bLaunchedThisAttackTurn == true) {

					// 怪獣ローンチ演出
					ChangeState(STATE.SHOW_LAUNCH_UP_INIT);

				} else if ((QuestCommon.m_iAttackSide == 1 && QuestCommon.IsAlive((int)QuestCommon.m_iAttackSide ^ 1, QuestCommon.m_iTargetZenmaroidIdx[(int)QuestCommon.m_iAttackSide ^ 1]) == false) ||
					(QuestCommon.m_iAttackTurn[QuestCommon.m_iAttackSide] >= QuestCommon.m_sSelectedArm[QuestCommon.m_iAttackSide].Count)) {

					// Reached when side 1's target on side 0 is dead, or when the attack turn has
					// reached the arm count. A launched side 0 falls down first, unless the now
					// limit-break state is still running.
					if (QuestCommon.m_iAttackSide == 0 &&
						QuestCommon.m_iLaunchLevelNow >= 1) {

						if (QuestCommon.m_eLBState != QuestCommon.LB_STATE.now ||
							QuestBattleCommon.IsLimitBreakEnd() == true) {
							ChangeState(STATE.SHOW_FALL_DOWN_INIT);
						} else {
							ChangeState(STATE.GO_BACK_ZENMAROID_INIT);
						}

					} else {
						ChangeState(STATE.GO_BACK_ZENMAROID_INIT);
					}

				} else {

					// More arms remain, so the same ground move window and snapshots as in
					// GO_FORWARD_ZENMAROID_INIT are set up before the next arm plays.
					if (QuestCommon.m_iLaunchLevelNow == 0) {

						m_fZenmaroidMoveStartSec = QuestCommon.m_fTimerSec;
						m_fZenmaroidMoveEndSec = m_fZenmaroidMoveStartSec + 0.5f;//通常攻撃移動
						m_posZenmaroid = QuestBattleCommon.BackupZenmaroidPos();

						for (iSide=0; iSide<2; iSide++) {
							m_iAliveList[iSide] = QuestCommon.GetAliveList(iSide, true, QuestCommon.CHECK_ORDER.REGULAR);
						}

						ChangeState(STATE.SWITCH_ZENMAROID, true);

					} else {
						ChangeState(STATE.SHOW_1WEAPON_ATTACK_INIT);
					}

				}
				break;

			case STATE.SWITCH_ZENMAROID:
				{
					Q_GAME_STATE_RET eSubRet = Q_GAME_STATE_RET.NEXT;

					if (eSubRet == Q_GAME_STATE_RET.NEXT) {
						QuestBattleCommon.ForceDeactivateEffects();
						ChangeState(STATE.SHOW_1WEAPON_ATTACK_INIT);
					}
				}
				break;

			case STATE.SHOW_1WEAPON_ATTACK_INIT:
				QuestShow1WeaponAttack.Init();
				ChangeState(STATE.SHOW_1WEAPON_ATTACK, true);
				break;

			case STATE.SHOW_1WEAPON_ATTACK:
				{
					Q_GAME_STATE_RET eSubRet = QuestShow1WeaponAttack.Do();

					if (eSubRet == Q_GAME_STATE_RET.NEXT) {
						ChangeState(STATE.SWITCH_ZENMAROID_INIT);
					}
				}
				break;

			case STATE.SHOW_LAUNCH_UP_INIT:
				QuestShowLaunchUp.Init();
				ChangeState(STATE.SHOW_LAUNCH_UP, true);
				break;

			case STATE.SHOW_LAUNCH_UP:
				{
					// A finished launch-up ends the whole Do with NEXT. It skips GO_BACK and the
					// supporter states.
					Q_GAME_STATE_RET eSubRet = QuestShowLaunchUp.Do();

					if (eSubRet == Q_GAME_STATE_RET.NEXT) {
						eRet = Q_GAME_STATE_RET.NEXT;//宇宙へ行くので帰らない
					}
				}
				break;

			case STATE.SHOW_FALL_DOWN_INIT:
				// The hit combo and the normal attack icon are hidden before the fall-down plays.
				QuestObj.goHitComboBase.SetActive(false);
				QuestShow1WeaponAttack.HideNormalAttackIcon();
				QuestShowFallDown.Init();
				ChangeState(STATE.SHOW_FALL_DOWN, true);
				break;

			case STATE.SHOW_FALL_DOWN:
				{
					Q_GAME_STATE_RET eSubRet = QuestShowFallDown.Do();

					if (eSubRet == Q_GAME_STATE_RET.NEXT) {
						ChangeState(STATE.GO_BACK_ZENMAROID_INIT);//真っ逆さまに戻るのは不自然なので
					}
				}
				break;

			case STATE.SHOW_DIE_INIT:
				// The death count rises only when side 1 is attacking, which means a side-0
				// zenmaroid died.
				if (QuestCommon.m_iAttackSide == 1) {
					QuestCommon.m_iTotalDeath++;
				}
				QuestObj.goHitComboBase.SetActive(false);
				QuestShow1WeaponAttack.HideNormalAttackIcon();
				{
					// The target counts as the last boss when it is at index 0 and either side 1
					// is attacking or m_iStage is the final stage. For example, with 5 stages,
					// m_iStage must be 4.
					bool bLastBoss = (QuestCommon.m_iTargetZenmaroidIdx[(int)QuestCommon.m_iAttackSide ^ 1] == 0 &&
						(QuestCommon.m_iAttackSide == 1 ||
							QuestCommon.m_iStage == QuestData.stages.Count - 1));
					QuestShowDie.Init((int)QuestCommon.m_iAttackSide ^ 1, QuestCommon.m_iTargetZenmaroidIdx[(int)QuestCommon.m_iAttackSide ^ 1], bLastBoss);
				}
				// Set before SHOW_DIE so that GO_BACK_ZENMAROID_INIT does not start this death
				// again.
				m_bShowDieDone = true;
				ChangeState(STATE.SHOW_DIE, true);
				break;

			case STATE.SHOW_DIE:
				{
					Q_GAME_STATE_RET eSubRet = QuestShowDie.Do();

					if (eSubRet == Q_GAME_STATE_RET.NEXT) {
						ChangeState(STATE.SHOW_LEADER_SKILL_AFTER_DEAD_INIT);
					}
				}
				break;

			case STATE.SHOW_LEADER_SKILL_AFTER_DEAD_INIT:
				QuestShowLeaderSkillAfterDead.Init((int)QuestCommon.m_iAttackSide ^ 1, QuestCommon.m_iTargetZenmaroidIdx[(int)QuestCommon.m_iAttackSide ^ 1]);
				// This call does not chain with true, so the skill's first Do runs on the next
				// call.
				ChangeState(STATE.SHOW_LEADER_SKILL_AFTER_DEAD);
				break;

			case STATE.SHOW_LEADER_SKILL_AFTER_DEAD:
				m_eLeaderSkillAfterDeadRet = QuestShowLeaderSkillAfterDead.Do();
				// Any result other than CONTINUE ends the skill, and the result is kept for
				// GO_BACK_ZENMAROID to test.
				if (m_eLeaderSkillAfterDeadRet != Q_GAME_STATE_RET.CONTINUE) {
					ChangeState(STATE.GO_BACK_ZENMAROID_INIT);
				}
				break;

			case STATE.GO_BACK_ZENMAROID_INIT:
				QuestObj.goHitComboBase.SetActive(false);
				QuestShow1WeaponAttack.HideNormalAttackIcon();

				// Fall-down and the end of the arms both pass through here. A dead target whose
				// death has not been shown is sent to the death sequence first, and that sequence
				// returns here afterwards.
				if (QuestCommon.IsAlive((int)QuestCommon.m_iAttackSide ^ 1, QuestCommon.m_iTargetZenmaroidIdx[(int)QuestCommon.m_iAttackSide ^ 1]) == false &&
					m_bShowDieDone == false) {
					ChangeState(STATE.SHOW_DIE_INIT);
				} else {

					m_fZenmaroidMoveStartSec = QuestCommon.m_fTimerSec;
					m_fZenmaroidMoveEndSec = m_fZenmaroidMoveStartSec + 0.5f;//通常攻撃移動
					m_posZenmaroid = QuestBattleCommon.BackupZenmaroidPos();

					for (iSide=0; iSide<2; iSide++) {
						m_iAliveList[iSide] = QuestCommon.GetAliveList(iSide, true, QuestCommon.CHECK_ORDER.REGULAR);
					}

					ChangeState(STATE.GO_BACK_ZENMAROID, true);

				}
				break;

			case STATE.GO_BACK_ZENMAROID:
				{
					Q_GAME_STATE_RET eSubRet = Q_GAME_STATE_RET.NEXT;

					if (eSubRet == Q_GAME_STATE_RET.NEXT) {

						// A LOSE from the after-death skill ends the turn with LOSE and skips the
						// supporter.
						if (m_eLeaderSkillAfterDeadRet == Q_GAME_STATE_RET.LOSE) {
							eRet = Q_GAME_STATE_RET.LOSE;
						} else {
							ChangeState(STATE.SUPPORTER_GO_FORWARD_ZENMAROID_INIT);
						}

					}
				}
				break;

			case STATE.SUPPORTER_GO_FORWARD_ZENMAROID_INIT:
				{

					// The supporter acts only on side-0 turns, only while side 1 has a live
					// zenmaroid, and only when m_iTotalTurn % 3 == 2, for example turns 2, 5 and
					// 8.
					List<int> iAliveList = QuestCommon.GetAliveList(1, true, QuestCommon.CHECK_ORDER.REGULAR);
					if (QuestCommon.m_iAttackSide == 0 &&
						iAliveList.Count > 0 &&
						(QuestCommon.m_iTotalTurn % 3) == 2) {

						if (QuestCommon.m_eLBState != QuestCommon.LB_STATE.now ||
							QuestBattleCommon.IsLimitBreakEnd() == true) {

							// The flag is set here, so later passes in this state end the turn
							// instead of attacking again.
							if (QuestCommon.m_bSupporterAttackDone == false &&
								QuestData.supporter != null) {
								QuestCommon.m_bSupporterAttackDone = true;
								// A dead current target is swapped for the first live side-1
								// zenmaroid. m_bShowDieDone is cleared so that the new target's
								// death can be shown.
								if (QuestCommon.IsAlive(1, QuestCommon.m_iTargetZenmaroidIdx[1]) == false) {

									QuestCommon.m_iTargetZenmaroidIdx[1] = iAliveList[0];

									m_bShowDieDone = false;
								}

								m_fZenmaroidMoveStartSec = QuestCommon.m_fTimerSec;
								m_fZenmaroidMoveEndSec = m_fZenmaroidMoveStartSec + 0.5f;//通常攻撃移動
								m_posZenmaroid = QuestBattleCommon.BackupZenmaroidPos();

								ChangeState(STATE.SUPPORTER_GO_FORWARD_ZENMAROID, true);
							} else {
								eRet = Q_GAME_STATE_RET.NEXT;
							}

						} else {
							eRet = Q_GAME_STATE_RET.NEXT;//宇宙へ行ってるので、サポーター攻撃しない
						}

					} else {
						eRet = Q_GAME_STATE_RET.NEXT;
					}
				}
				break;

			case STATE.SUPPORTER_GO_FORWARD_ZENMAROID:
				{
					Q_GAME_STATE_RET eSubRet = Q_GAME_STATE_RET.NEXT;

					if (eSubRet == Q_GAME_STATE_RET.NEXT) {
						ChangeState(STATE.SUPPORTER_SHOW_ATTACK_INIT);
					}
				}
				break;

			case STATE.SUPPORTER_SHOW_ATTACK_INIT:
				QuestShowCommonAttack.InitSupporter();
				ChangeState(STATE.SUPPORTER_SHOW_ATTACK, true);
				break;

			case STATE.SUPPORTER_SHOW_ATTACK:
				{
					// The supporter attack runs frame by frame until it reports NEXT.
					Q_GAME_STATE_RET eSubRet = QuestShowCommonAttack.Do();

					if (eSubRet == Q_GAME_STATE_RET.NEXT) {
						// A target the supporter kills is shown dying, then goes on to the
						// after-death skill.
						if (QuestCommon.IsAlive((int)QuestCommon.m_iAttackSide ^ 1, QuestCommon.m_iTargetZenmaroidIdx[(int)QuestCommon.m_iAttackSide ^ 1]) == false) {
							ChangeState(STATE.SHOW_DIE_INIT);
						} else {
							eRet = Q_GAME_STATE_RET.NEXT;
						}
					}
				}
				break;

			default:
				break;
			}
		}

		// Every path that ends the turn with NEXT shuts down the attack effect, using the number
		// and size recorded during the turn.
		if (eRet == Q_GAME_STATE_RET.NEXT) {
			QuestFX.DeactivateAttack(QuestCommon.m_iAttackSide, QuestBattleCommon.m_iAttackEffectNo, QuestBattleCommon.m_iAttackEffectSize);
		}

		return eRet;
	}

	/// <summary>
	/// Switches state without chaining, so the new state runs on the next Do call.
	/// </summary>
	static void ChangeState(STATE eState)
	{
		ChangeState(eState, false);
	}

	/// <summary>
	/// With bLoop true, Do runs eState in the same call; with false, the call ends after the
	/// current state.
	/// </summary>
	static void ChangeState(STATE eState, bool bLoop)
	{
		m_eState = eState;
		m_bLoop = bLoop;
	}
}
