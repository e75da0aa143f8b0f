/*
 * Per-condition toggle button that cycles a queued action (none, add, replace, remove) for one
 * condition type and stores it in that type's slot of QuestDebug.conditionSetList. The type comes
 * from the first character of the object's name. Do advances the choice when pressed. While the
 * parent _DebugButtonSub reports bDo, Update resets choices that no longer fit the target's
 * current state and shows the result in the object name. DebugQuestBtn_ConditionDo later applies
 * and clears these slots.
 */
using UnityEngine;

public class DebugQuestBtn_ConditionSet : MonoBehaviour 
{
	// 親のデバッグボタン
	private _DebugButtonSub cDebugButtonSub;
	
	// 名前のベース
	private string m_strObjBaseName;
	
	private Q_CONDITION_TYPE m_eConditionType;
	
	/*==========================================================================*/
	// 初期化
	private void Start() 
	{
		cDebugButtonSub = null;
		GameObject goParent = transform.parent.gameObject;
		if(goParent != null)
			cDebugButtonSub = goParent.GetComponent<_DebugButtonSub>();
		
		m_strObjBaseName = gameObject.name;
		
		// Only the first character is parsed, so the name must start with one digit 0–9; "3_..."
		// maps to condition type 3.
		m_eConditionType = (Q_CONDITION_TYPE)int.Parse(m_strObjBaseName.Substring(0, 1));

		QuestDebug.conditionSetList[(int)m_eConditionType] = QuestDebug.CONDITION_SET.none;
	}
	
	private void Update() 
	{
		// 親のボタンが開いている場合のみ設定値を整える
		if(cDebugButtonSub != null && cDebugButtonSub.bDo) {

			int zenmaroidOrder = QuestDebug.conditionWhom / 10;
			int zenmaroidIdx = QuestDebug.conditionWhom % 10;
			int zenmaroidListIdx = QuestCommon.GetZenmaroidIdxFromOrder(zenmaroidOrder, zenmaroidIdx);
		
			QuestDebug.CONDITION_SET conditionSet = QuestDebug.conditionSetList[(int)m_eConditionType];
			
			if(QuestCommon.IsAlive(zenmaroidOrder, zenmaroidListIdx)) {
				int conditionListIdx = QuestSkill.GetConditionListIdx(zenmaroidOrder, zenmaroidListIdx, m_eConditionType);
				// -1 means the target does not have this condition right now.
				if(conditionListIdx == -1) {
					// 未付与で上書き・外す場合はパスにしておく
					if(conditionSet == QuestDebug.CONDITION_SET.replace || conditionSet == QuestDebug.CONDITION_SET.remove)
						conditionSet = QuestDebug.CONDITION_SET.none;
				}
				else {
					// 付与済みで付与の場合はパスにしておく
					if(conditionSet == QuestDebug.CONDITION_SET.add)
						conditionSet = QuestDebug.CONDITION_SET.none;
				}
			}
			else {
				// 死亡の場合は全部パスに
				conditionSet = QuestDebug.CONDITION_SET.none;
			}
			
			// Written back even when unchanged, so the slot always reflects the filtered value.
			QuestDebug.conditionSetList[(int)m_eConditionType] = conditionSet;
			
			// 表示用
			gameObject.name = m_strObjBaseName + "(" + conditionSet + ")";
		}
	}
	
	/*==========================================================================*/
	// ボタンが押された場合の処理
	public void Do()
	{
		int zenmaroidOrder = QuestDebug.conditionWhom / 10;
		int zenmaroidIdx = QuestDebug.conditionWhom % 10;
		int zenmaroidListIdx = QuestCommon.GetZenmaroidIdxFromOrder(zenmaroidOrder, zenmaroidIdx);
		
		// 現在の設定値
		QuestDebug.CONDITION_SET conditionSet = QuestDebug.conditionSetList[(int)m_eConditionType];
		
		// For a dead target the current value is written back unchanged.
		if(QuestCommon.IsAlive(zenmaroidOrder, zenmaroidListIdx)) {

			// 付与可能か、付与済みか調べる
			int conditionListIdx = QuestSkill.GetConditionListIdx(zenmaroidOrder, zenmaroidListIdx, m_eConditionType);
			// Condition not held: none becomes add and anything else resets to none, so presses
			// alternate between none and add.
			if(conditionListIdx == -1) {
				
				switch(conditionSet) {
					case QuestDebug.CONDITION_SET.none:
						conditionSet = QuestDebug.CONDITION_SET.add;
						break;
					case QuestDebug.CONDITION_SET.add:
						conditionSet = QuestDebug.CONDITION_SET.none;
						break;
					case QuestDebug.CONDITION_SET.replace:
						conditionSet = QuestDebug.CONDITION_SET.none;
						break;
					default:
						conditionSet = QuestDebug.CONDITION_SET.none;
						break;
				}
			}
			else {
				
				// Condition held: presses cycle none, replace, remove, and the default case brings
				// remove back to none.
				switch(conditionSet) {
					case QuestDebug.CONDITION_SET.none:
						conditionSet = QuestDebug.CONDITION_SET.replace;
						break;
					case QuestDebug.CONDITION_SET.add:
						conditionSet = QuestDebug.CONDITION_SET.none;
						break;
					case QuestDebug.CONDITION_SET.replace:
						conditionSet = QuestDebug.CONDITION_SET.remove;
						break;
					default:
						conditionSet = QuestDebug.CONDITION_SET.none;
						break;
				}
			}
			
		}
		
		QuestDebug.conditionSetList[(int)m_eConditionType] = conditionSet;
	}
}
