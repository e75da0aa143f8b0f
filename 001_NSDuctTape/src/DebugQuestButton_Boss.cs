/*
 * Debug menu entry that starts the boss cut-in with Init. Update then calls QuestBossCutin.Do each
 * frame until it returns NEXT.
 */
using UnityEngine;

public class DebugQuestButton_Boss : MonoBehaviour {
	bool bShow;


	public void Do(){
		QuestBossCutin.Init();

		_DebugButtonMain.BackToMainBtn( this.gameObject );
		bShow = true;
	}


	void Start() {
	}


	void Update() {
		if( bShow ) {
			Q_GAME_STATE_RET stateRet;
			stateRet = QuestBossCutin.Do();
	
			if( stateRet == Q_GAME_STATE_RET.NEXT ) {
				bShow = false;
			}
		}
	}

}
