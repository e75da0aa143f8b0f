/*
 * Debug menu entry that restores each index GetAliveList returns for side 1 to the _durability_max
 * of the matching enemy in the current stage's data. It redraws each HP display and then closes
 * its menu; Start clears QuestDebug.effectLaunch.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugQuestBtn_EnemiesHP_Max : MonoBehaviour {
//////////////////////////////////////////////////////////////////////////////
//
//	public メソッド
//
//////////////////////////////////////////////////////////////////////////////
	void Start () {
		QuestDebug.effectLaunch = false;
	}
	

	void Update () {
		
	}
	
	

	public void Do(){
		Debug.Log( "DebugQuestBtn_EnemiesHP_Max.Do()" );
		List<int> aliveList = QuestCommon.GetAliveList( 1, true, QuestCommon.CHECK_ORDER.ALL );
		for( int idx = 0; idx < aliveList.Count; idx++ ) {
			QuestCommon.SetDurabilityNow( 1, aliveList[idx] ,
				QuestData.stages[QuestCommon.m_iStage].enemies[aliveList[idx]].body._durability_max	);
			QuestCommon.DrawHP( 1, aliveList[idx] , 1.0f );
		}
		_DebugButtonMain.BackToMainBtn( this.gameObject );
	}

}
