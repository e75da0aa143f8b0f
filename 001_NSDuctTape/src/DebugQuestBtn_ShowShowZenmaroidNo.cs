/*
 * Debug menu entry that toggles QuestDebug.showZenmaroidNo, which Start clears. It activates or
 * hides the matching debug overlays: number objects for each stage and slot, their condition info
 * objects, and a 3×3 grid of arm hit counters.
 */
using UnityEngine;

public class DebugQuestBtn_ShowShowZenmaroidNo : MonoBehaviour {
//////////////////////////////////////////////////////////////////////////////
//
//	public メソッド
//
//////////////////////////////////////////////////////////////////////////////
	void Start () {
		QuestDebug.showZenmaroidNo = false;
	}
	

	void Update () {
		if( !QuestDebug.showZenmaroidNo && name != "00 ShowZenmaroidNo(off)" ) {
			name = "00 ShowZenmaroidNo(off)";
		}
		else if( QuestDebug.showZenmaroidNo && name != "00 ShowZenmaroidNo(on)" ) {
			name = "00 ShowZenmaroidNo(on)";
		}
	}
	
	
	public void Do(){
		Debug.Log( "DebugQuestBtn_ShowShowZenmaroidNo.Do()" );
		QuestDebug.showZenmaroidNo = !QuestDebug.showZenmaroidNo;
		// GetLength reads each array dimension, so these loops follow the actual stage-by-slot
		// size.
		for( int stage=0; stage<QuestObj.goZenmaroidNo_Debug.GetLength(0); stage++ ) {
			for( int idx=0; idx<QuestObj.goZenmaroidNo_Debug.GetLength(1); idx++ ) {
				QuestObj.goZenmaroidNo_Debug[stage,idx].SetActive( QuestDebug.showZenmaroidNo );
				// The inner loops use fixed counts of 9, and 3 by 3, rather than array sizes.
				for( int cnt = 0; cnt < 9; cnt++ ){
					QuestObj.goConditionDebugInfo[stage, idx, cnt].SetActive( QuestDebug.showZenmaroidNo );
				}
			}
		}
		
		for( int row=0; row<3; row++ ) {
			for( int col=0; col<3; col++ ) {
				QuestObj.goArmDebugHitNum[row,col].SetActive( QuestDebug.showZenmaroidNo );
			}
		}
		
		_DebugButtonMain.BackToMainBtn( this.gameObject );
	}
	
}
