/*
 * Debug menu entry that sets the current durability of each index GetAliveList returns for side 1
 * to 1, redraws that HP display, and then closes its menu. Start also clears
 * QuestDebug.effectLaunch.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugQuestBtn_EnemiesHP_1 : MonoBehaviour {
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
		Debug.Log( "DebugEffectBtn_EnemiesHP_1.Do()" );
		List<int> aliveList = QuestCommon.GetAliveList( 1, true, QuestCommon.CHECK_ORDER.ALL );
		for( int idx = 0; idx < aliveList.Count; idx++ ) {
			QuestCommon.SetDurabilityNow( 1, aliveList[idx] , 1.0f );
			QuestCommon.DrawHP( 1, aliveList[idx] , 1.0f );
		}
		_DebugButtonMain.BackToMainBtn( this.gameObject );
	}

}
