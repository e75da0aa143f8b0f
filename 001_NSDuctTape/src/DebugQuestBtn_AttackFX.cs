/*
 * Plays one attack effect between two units for debugging, with the settings chosen on the sibling
 * From/To/Shots/Type/Color buttons. Do works out the attacker and the target and arms a small
 * state machine. On later frames Update starts the sequencer, waits for it to finish, restores
 * unit positions and goes back to idle. While the effect plays, the game is paused and the arms
 * and sight objects are hidden.
 */
using UnityEngine;

[SerializeField]
public class DebugQuestBtn_AttackFX : MonoBehaviour
{
	public GameObject goEffect;

	enum STATE {
		none,
		forward,
		attack,
		back
	}
	/// <summary>
	/// The steps go none → forward → attack → back → none. Each step moves forward in Update, so
	/// starting the attack waits one frame after Do.
	/// </summary>
	STATE state;
	int				m_iAttackSide;
	int				m_iAttackZenmaroidIdx;
	int				m_iTargetZenmaroidIdx;
	int				m_iShotNum;
	QuestFXSequencer	sequencer;

	void Start()
	{
		state = STATE.none;
		sequencer = goEffect.GetComponent<QuestFXSequencer>();
	}

	void Update()
	{
		switch (state) {
		case STATE.forward:
			StartAttack();
			state = STATE.attack;
			break;
		case STATE.attack:
			// The attack step lasts until the sequencer reports it is no longer playing. EndAttack
			// then runs once, because the state changes at once.
			bool bFinished = !sequencer.IsPlaying(false);
			if (bFinished) {
				EndAttack();
				QuestShowBattle.m_posZenmaroid = QuestBattleCommon.BackupZenmaroidPos();
				state = STATE.back;
			}
			break;
		case STATE.back:
			state = STATE.none;
			break;
		}
	}

	public void Do()
	{
		if (goEffect != null) {
			QuestObj.goArms.SetActive(false);
			// attackFXFrom holds the side in its tens digit and the slot in its ones digit, e.g.
			// 11 gives side 1, slot 1.
			m_iAttackSide = QuestDebug.attackFXFrom / 10;
			int iAttackArmIdx = QuestDebug.attackFXFrom % 10;
			m_iAttackZenmaroidIdx = QuestCommon.GetZenmaroidIdxFromOrder( m_iAttackSide, iAttackArmIdx);
			iAttackArmIdx = QuestDebug.attackFXTo % 10;
			// Only the ones digit of attackFXTo is used. The target is always on the side opposite
			// the attacker.
			m_iTargetZenmaroidIdx = QuestCommon.GetZenmaroidIdxFromOrder( 1 - m_iAttackSide, iAttackArmIdx);
			m_iShotNum = QuestDebug.attackFXShots;
			QuestShowBattle.m_posZenmaroid = QuestBattleCommon.BackupZenmaroidPos();
			state = STATE.forward;
		}
	}

	void StartAttack()
	{
		QuestDebug.pause = true;

		QuestObj.goSight.SetActive(false);

		Debug.Log( "DebugEffectButton.StartAttack()");

		int i;
		int[] iDamages = new int[m_iShotNum];
		// Each shot deals a fixed 10 damage, e.g. 3 shots give {10,10,10}.
		for (i = 0; i < m_iShotNum; i++) iDamages[i] = 10;

		sequencer.Do( m_iAttackSide, m_iAttackZenmaroidIdx, m_iTargetZenmaroidIdx, m_iShotNum, iDamages, true, QuestDebug.attackFromType, QuestDebug.attackColor);
	}

	void EndAttack()
	{
		QuestObj.goArms.SetActive(true);

		QuestObj.goSight.SetActive(true);

		sequencer.Stop();
		// In effect-test-only mode the game stays paused after the attack.
		if (!QuestDebug.effectTestOnlyMode) QuestDebug.pause = false;
		_DebugButtonSub	cDebugButtonSub = transform.parent.gameObject.GetComponent<_DebugButtonSub>();
		// Calls the parent's Do when the attack ends, so the debug menu can continue.
		if (cDebugButtonSub) cDebugButtonSub.Do();
	}
}
