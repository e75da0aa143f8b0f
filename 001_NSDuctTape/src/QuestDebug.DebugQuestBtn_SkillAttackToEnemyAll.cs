/*
 * Debug button that plays one attack effect sequence per configured slot, from a chosen attacker
 * onto the opposite side, and restores the scene when all of them finish. Do pauses play, hides
 * the sight and arms, and starts every QuestFXSequencer. While in the attack state, Update polls
 * the sequencers and calls EndAttack once none is playing. EndAttack stops them, shows the UI
 * again, unpauses unless effectTestOnlyMode is set, and calls Do on the parent _DebugButtonSub.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugQuestBtn_SkillAttackToEnemyAll : MonoBehaviour 
{
	// エフェクトの配置枠転送用
	public List<GameObject> goEffectList;
	
	private enum STATE{
		none,
		attack,
	}
	private STATE state;
	
	private QuestFXSequencer[] sequencerList;
	
	/*==========================================================================*/
	// 初期化
	private void Start() 
	{
		// 配置枠からコンポーネントを取得する
		sequencerList = new QuestFXSequencer[goEffectList.Count];
		// One sequencer per list entry, in the same order; sequencer i targets slot i on the
		// opposite side.
		for(int i = 0; i < sequencerList.Length; i++)
			sequencerList[i] = goEffectList[i].GetComponent<QuestFXSequencer>();
		
		// 状態を攻撃待機中へ
		state = STATE.none;
	}
	
	// 更新
	private void Update () 
	{
		if(state == STATE.attack) {
			// 全ての配置枠のアニメーションが終了した場合は
			// 攻撃終了
			int i;
			// Stays true only if no sequencer is playing; the check stops at the first one still
			// playing.
			bool bEnd = true;
			for(i = 0; i < sequencerList.Length; i++) {
				if(sequencerList[i].IsPlaying()) {
					bEnd = false;
					break;
				}
			}
			if(bEnd) {
				EndAttack();
				state = STATE.none;
			}
		}
	}
	
	/*==========================================================================*/
	// ボタンを押したらデバッグ攻撃開始する処理
	public void Do()
	{
		Debug.Log("DebugQuestBtn_SkillAttackToEnemyAll.Do()");
		
		// 攻撃待機中でない場合は押せない
		if(state != STATE.none)
			return;
		
		// 攻撃中へ
		state = STATE.attack;
		
		// With an empty list the state stays attack, and Update ends the attack on the next frame
		// with nothing to stop.
		if(goEffectList.Count <= 0)
			return;
		
		// 操作を無効化
		QuestDebug.pause = true;
		
		// 照準は生だと邪魔なので消しておく
		QuestObj.goSight.SetActive(false);
		QuestObj.goArms.SetActive(false);
		
		int i;
		// attackFXFrom packs side and slot as tens and units. For example, 12 means side 1, slot
		// 2, so the targets are on side 1 - 1 = 0.
		int attackerZenmaroidOrder = QuestDebug.attackFXFrom / 10;
		int attackerZenmaroidIdx = QuestDebug.attackFXFrom % 10;
		int attackerIdx = QuestCommon.GetZenmaroidIdxFromOrder(attackerZenmaroidOrder, attackerZenmaroidIdx);
		int targetZenmaroidOrder = 1 - attackerZenmaroidOrder;
		for(i = 0; i < sequencerList.Length; i++) { 
			int targetZenmaroidIdx = QuestCommon.GetZenmaroidIdxFromOrder(targetZenmaroidOrder, i);
			// Each target receives one hit with the single hit-info value 10.
			int[] ha = new int[]{ 10 };
			sequencerList[i].Do(
				attackerZenmaroidOrder,
				attackerIdx,
				targetZenmaroidOrder,
				targetZenmaroidIdx,
				1, // hitCount
				ha, // hitInfo
				true,
				QuestFXSequencer.ATTACK_FROM_TYPE.normal,
				QuestDebug.attackColor);
		}
	}
	
	// 攻撃終了
	private void EndAttack()
	{
		QuestObj.goArms.SetActive(true);

		// 照準を戻しておく
		QuestObj.goSight.SetActive(true);

		// 設置したエフェクトの消去
		for(int i = 0; i < sequencerList.Length; i++ )
			sequencerList[i].Stop();
		
		// 操作を有効化
		if(!QuestDebug.effectTestOnlyMode)
			QuestDebug.pause = false;

		// ボタン押せるのOKとする
		_DebugButtonSub cDebugButtonSub = transform.parent.gameObject.GetComponent<_DebugButtonSub>();
		// Calling the parent's Do re-enables the debug buttons; if no parent component is found,
		// this step is skipped.
		if(cDebugButtonSub != null)
			cDebugButtonSub.Do();
	}

}
