/*
 * Debug menu entry that starts QuestShowCutin_LB with Init(false). Update then calls its Do each
 * frame until it returns NEXT.
 */
using UnityEngine;

public class DebugQuestButton_CutinTest_LimitBreak : MonoBehaviour {
	bool bShow;


	public void Do(){
		QuestShowCutin_LB.Init( false );

		_DebugButtonMain.BackToMainBtn( this.gameObject );
		bShow = true;
	}


	void Start() {
	}


	void Update() {
		if( bShow ) {
			Q_GAME_STATE_RET stateRet;
			stateRet = QuestShowCutin_LB.Do();
	
			if( stateRet == Q_GAME_STATE_RET.NEXT ) {
				bShow = false;
			}
		}
	}

}
