/*
 * Debug menu entry that runs QuestShowResult2 through Init and a per-frame Do until it returns
 * NEXT. It leaves the panels unchanged.
 */
using UnityEngine;

public class DebugQuestButton_Result2 : MonoBehaviour {

	bool m_bShow;


	public void Do(){
		m_bShow = true;
		QuestShowResult2.Init();
		_DebugButtonMain.BackToMainBtn( this.gameObject );
	}


	void Start () {
		m_bShow = false;	
	}
	


	void Update () {
		if( m_bShow ) {
			Q_GAME_STATE_RET stateRet;
			stateRet = QuestShowResult2.Do();
	
			if( stateRet == Q_GAME_STATE_RET.NEXT ) {
				m_bShow = false;
			}
		}
	}


}
