/*
 * Debug menu entry that sets QuestCommon.m_fLimitBreakGauge to 97, asks QuestBattleCommon to
 * redraw the gauge, and then closes its menu.
 */
using UnityEngine;

public class DebugQuestBtn_LBGaugeAlmostFull : MonoBehaviour {
//////////////////////////////////////////////////////////////////////////////
//
//	public メソッド
//
//////////////////////////////////////////////////////////////////////////////
	void Start () {
	
	}
	

	void Update () {
		
	}
	
	



	public void Do(){
		Debug.Log( "DebugQuestBtn_LBGaugeAlmostFull.Do()" );
		QuestCommon.m_fLimitBreakGauge = 97;
		
		QuestBattleCommon.ShowLimitBreakGauge();
		
		 _DebugButtonMain.BackToMainBtn( this.gameObject );
	}




}
