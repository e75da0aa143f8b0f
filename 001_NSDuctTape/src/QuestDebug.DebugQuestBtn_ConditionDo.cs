/*
 * Debug button that applies the queued per-condition choices to the selected character, then runs
 * a hide-bars, play-effect, restore-bars sequence. Do reads QuestDebug.conditionWhom and
 * conditionSetList, sends each add, replace or remove to both QuestShowConditionFX and QuestSkill,
 * and resets every entry to none. Update then steps the STATE machine through QuestSelectArm and
 * QuestShowConditionFX until it returns to NONE.
 */
using UnityEngine;

public class DebugQuestBtn_ConditionDo : MonoBehaviour 
{
	
	/// <summary>
	/// Steps of the sequence that follows a press. NONE means idle, and each *_INIT step runs for
	/// one frame before its polling step.
	/// </summary>
	private enum STATE{
		NONE,
		DISAPPEAR_BAR_INIT,
		DISAPPEAR_BAR,
		DO,
		APPEAR_BAR_INIT,
		APPEAR_BAR,
	}
	private STATE state;
	
	private DebugQuestBtn_ConditionSet[] cDebugQuestBtn_ConditionSet;
	
	/*==========================================================================*/
	private void Start() 
	{
		state = STATE.NONE;
		
		gameObject.name = "Do!";
		
		// Nine slots, one per condition type index 0–8. Each sibling is found by a name built from
		// its index and enum name, for example "2_" followed by the name of enum value 2.
		cDebugQuestBtn_ConditionSet = new DebugQuestBtn_ConditionSet[9];
		for(int i = 0; i < cDebugQuestBtn_ConditionSet.Length; i++)
			cDebugQuestBtn_ConditionSet[i] = transform.parent.FindChild("" + "" + i + "_" + ((Q_CONDITION_TYPE)i).ToString()).GetComponent<DebugQuestBtn_ConditionSet>();
	}
	
	private void Update() 
	{
		Q_GAME_STATE_RET ret;
		// A polling case advances only when its call returns NEXT, so a step can span many frames.
		// NONE matches no case and does nothing.
		switch(state) {
			// 自分自身以外消す初期化
			case STATE.DISAPPEAR_BAR_INIT:
				QuestSelectArm.DisappearBar_Init();
				state = STATE.DISAPPEAR_BAR;
				break;
			
			// 自分自身以外消す
			case STATE.DISAPPEAR_BAR:
				ret = QuestSelectArm.DisappearBar_Do();
				if(ret == Q_GAME_STATE_RET.NEXT)
					state = STATE.DO;
				break;
			
			// Do
			case STATE.DO:
				ret = QuestShowConditionFX.Do();
				if(ret == Q_GAME_STATE_RET.NEXT)
					state = STATE.APPEAR_BAR_INIT;
				break;
			
			// 消した物を元に戻す初期化
			case STATE.APPEAR_BAR_INIT:
				QuestSelectArm.AppearBar_Init(true);
				state = STATE.APPEAR_BAR;
				break;
				
			// 消した物を元に戻す
			case STATE.APPEAR_BAR:
				ret = QuestSelectArm.AppearBar_Do();
				if(ret == Q_GAME_STATE_RET.NEXT)
					state = STATE.NONE;
				break;
				
		}
	}
	
	// ボタンが押された場合の処理
	private void Do()
	{
		Debug.Log("DebugQuestBtn_ConditionDo.Do()");
		
		// conditionWhom packs side and slot as tens and units, so 12 gives order 1 and index 2.
		int zenmaroidOrder = QuestDebug.conditionWhom / 10;
		int zenmaroidIdx = QuestDebug.conditionWhom % 10;
		int zenmaroidListIdx = QuestCommon.GetZenmaroidIdxFromOrder(zenmaroidOrder, zenmaroidIdx);
		
		// For a dead target nothing is applied and the queued choices stay as they are, but the
		// bar sequence below still starts.
		if(QuestCommon.IsAlive(zenmaroidOrder, zenmaroidListIdx)) {

			QuestShowConditionFX.Init(); 
			
			// replace takes the same path as add and passes the same none color, 50f and 5 to both
			// calls.
			for(int conditionType = 0; conditionType < 9; conditionType++) {
				
				QuestDebug.CONDITION_SET conditionSet = QuestDebug.conditionSetList[conditionType];
				switch(conditionSet) {
						
					// エフェクト付きで付ける
					case QuestDebug.CONDITION_SET.add:
						QuestShowConditionFX.Add(zenmaroidOrder, zenmaroidListIdx, (Q_CONDITION_TYPE)conditionType, Q_COLOR_CODE.none, 50f, 5);
						QuestSkill.AddCondition(zenmaroidOrder, zenmaroidListIdx, (Q_CONDITION_TYPE)conditionType, Q_COLOR_CODE.none, Q_BODY_TYPE.none, 50f, 5);
						break;
					
					// 上書き
					case QuestDebug.CONDITION_SET.replace:
						QuestShowConditionFX.Add(zenmaroidOrder, zenmaroidListIdx, (Q_CONDITION_TYPE)conditionType, Q_COLOR_CODE.none, 50f, 5);
						QuestSkill.AddCondition(zenmaroidOrder, zenmaroidListIdx, (Q_CONDITION_TYPE)conditionType, Q_COLOR_CODE.none, Q_BODY_TYPE.none, 50f, 5);
						break;
						
					// エフェクト付きで外す
					case QuestDebug.CONDITION_SET.remove:
						QuestShowConditionFX.Remove(zenmaroidOrder, zenmaroidListIdx, (Q_CONDITION_TYPE)conditionType);
						QuestSkill.RemoveCondition(zenmaroidOrder, zenmaroidListIdx, (Q_CONDITION_TYPE)conditionType);
						break;
				}
				
				// 設定値をクリア
				QuestDebug.conditionSetList[conditionType] = QuestDebug.CONDITION_SET.none;
			}
			
		}
		
		// Set on every press, so Update starts hiding the bars on the next frame whether or not
		// anything was applied.
		state = STATE.DISAPPEAR_BAR_INIT;
	}
}
