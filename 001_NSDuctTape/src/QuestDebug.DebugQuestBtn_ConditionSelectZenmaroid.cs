/*
 * Debug button that cycles which character the condition buttons target and writes the choice,
 * zero-padded to two digits, into its object name every frame.
 */
using UnityEngine;

public class DebugQuestBtn_ConditionSelectZenmaroid : MonoBehaviour 
{
	
	private void Start() 
	{
		QuestDebug.conditionWhom = 0;
	}
	
	private void Update() 
	{
		// 付与対象ゼルマロイ
		string strWhom = "zenmaroid:" + oCommon.Get0PaddingNumber(QuestDebug.conditionWhom, 2);
		name = strWhom;
	}
	
	/*==========================================================================*/
	// ボタンが押された場合の処理
	public void Do()
	{
		Debug.Log("DebugQuestBtn_ConditionSelectZenmaroid.Do()");
		
		// 付与対象ゼルマロイを変更
		QuestDebug.conditionWhom++;
		if(QuestDebug.conditionWhom == 3)
			QuestDebug.conditionWhom = 10;
		else if(QuestDebug.conditionWhom == 13)
			QuestDebug.conditionWhom = 0;
		
		// 設定値をクリア
		for(int i = 0; i < 9; i++)
			QuestDebug.conditionSetList[i] = QuestDebug.CONDITION_SET.none;
	}
	
}
