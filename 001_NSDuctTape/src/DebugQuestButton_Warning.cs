/*
 * Debug menu entry that starts QuestBossWarning with Init. Update then calls its Do each frame
 * until it returns NEXT.
 */
using UnityEngine;

public class DebugQuestButton_Warning : MonoBehaviour {
	bool bShow;


	public void Do(){
		QuestBossWarning.Init();

		_DebugButtonMain.BackToMainBtn( this.gameObject );
		bShow = true;
	}


	void Start() {
	}

	void Update() {
		if( bShow ) {
			Q_GAME_STATE_RET stateRet;
			stateRet = QuestBossWarning.Do();
	
			if( stateRet == Q_GAME_STATE_RET.NEXT ) {
				bShow = false;
			}
		}
	}

}
