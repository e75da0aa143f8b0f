/*
 * Plays one attack effect from the chosen attacker to every other unit at once, one sequencer per
 * entry in goEffectList. Do pauses the game, hides the arms and sight, and starts each sequencer
 * on its own target. Update waits until none are playing, then EndAttack undoes what Do set and
 * tells the parent button.
 */
using System.Collections.Generic;
using UnityEngine;

[SerializeField]
public class DebugQuestBtn_SkillAttackToAll : MonoBehaviour
{
	public List<GameObject> goEffectList;

	enum STATE {
		none,
		attack,
	}
	STATE state;
	QuestFXSequencer[] sequencerList;

	void Start()
	{
		// The sequencers are collected once in Start. Their order sets which target each one gets
		// in Do.
		sequencerList = new QuestFXSequencer[ goEffectList.Count];
		for ( int i = 0; i < sequencerList.Length; i++) sequencerList[i] = goEffectList[i].GetComponent<QuestFXSequencer>();
	}

	void Update()
	{
		switch (state) {
		case STATE.attack:
			bool bFinished = true;
			// Stops at the first sequencer still playing. The attack ends only when none are.
			for (int i = 0; i < sequencerList.Length; i++) if (sequencerList[i].IsPlaying()) {
				bFinished = false;
				break;
			}
			if (bFinished) {
				EndAttack();
				state = STATE.none;
			}
			break;
		}
	}

	public void Do()
	{
		Debug.Log("DebugQuestBtn_SkillAttackToAll.Do()");

		if (state == STATE.none) {
			// The state changes even with an empty list. The next Update then finds nothing
			// playing and runs EndAttack at once.
			state = STATE.attack;
			if (goEffectList.Count > 0) {
				QuestDebug.pause = true;

				QuestObj.goSight.SetActive(false);
				QuestObj.goArms.SetActive(false);

				int iAtkSide = QuestDebug.attackFXFrom / 10;
				int iAtkArmIdx = QuestDebug.attackFXFrom % 10;
				int iAtkZenmaroidIdx = QuestCommon.GetZenmaroidIdxFromOrder( iAtkSide, iAtkArmIdx);
				for (int i = 0; i < sequencerList.Length; i++) {
					int iTargetSide;
					int iTargetArmIdx;
					// Entries 0–2 hit slots 0–2 on the other side. Entry 3 hits the first ally
					// that is not the attacker, and each entry after it hits the second such ally.
					// For example, attacker slot 1 gives allies 0 and 2, and slot 2 gives 0 and 1.
					if (i < 3) {
						iTargetSide = 1 - iAtkSide;
						iTargetArmIdx = i;
					} else {
						iTargetSide = iAtkSide;
						if (i == 3) {
							switch (iAtkArmIdx) {
							case 0:		iTargetArmIdx = 1;		break;
							case 1:		iTargetArmIdx = 0;		break;
							default:	iTargetArmIdx = 0;		break;
							}
						} else {
							switch (iAtkArmIdx) {
							case 0:		iTargetArmIdx = 2;		break;
							case 1:		iTargetArmIdx = 2;		break;
							default:	iTargetArmIdx = 1;		break;
							}
						}
					}
					int iTargetZenmaroidIdx = QuestCommon.GetZenmaroidIdxFromOrder( iTargetSide, iTargetArmIdx);
					int[] iDamages = new int[ 1] {10};
					// Each target gets one shot of 10 damage with the normal origin type. The
					// shared shots and type settings are ignored here.
					sequencerList[i].Do( iAtkSide, iAtkZenmaroidIdx, iTargetSide, iTargetZenmaroidIdx, 1, iDamages, true, QuestFXSequencer.ATTACK_FROM_TYPE.normal, QuestDebug.attackColor);
				}
			}
		}
	}

	void EndAttack()
	{
		QuestObj.goArms.SetActive(true);

		QuestObj.goSight.SetActive(true);

		for ( int i = 0; i < sequencerList.Length; i++) sequencerList[i].Stop();
		if (!QuestDebug.effectTestOnlyMode) QuestDebug.pause = false;
		_DebugButtonSub	cDebugButtonSub = transform.parent.gameObject.GetComponent<_DebugButtonSub>();
		if (cDebugButtonSub) cDebugButtonSub.Do();
	}
}
