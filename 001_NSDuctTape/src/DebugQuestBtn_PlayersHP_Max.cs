/*
 * Debug menu entry that restores each index GetAliveList returns for side 0 to the _durability_max
 * of the matching QuestData.heroes entry. It redraws each HP display and then closes its menu;
 * Start clears QuestDebug.effectLaunch.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugQuestBtn_PlayersHP_Max : MonoBehaviour {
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
		Debug.Log( "DebugQuestBtn_PlayersHP_Max.Do()" );
		List<int> aliveList = QuestCommon.GetAliveList( 0, true, QuestCommon.CHECK_ORDER.ALL );
		for( int idx = 0; idx < aliveList.Count; idx++ ) {
			QuestCommon.SetDurabilityNow( 0, aliveList[idx] ,
				QuestData.heroes[aliveList[idx]].body._durability_max	);
			QuestCommon.DrawHP( 0, aliveList[idx] , 1.0f );
		}
		_DebugButtonMain.BackToMainBtn( this.gameObject );
	}

}
