/*
 * Debug menu entry that runs QuestShowResult1 through Init and a per-frame Do. On NEXT it hides
 * the result panel and reactivates the UI panel.
 */
using UnityEngine;

public class DebugQuestButton_Result1 : MonoBehaviour {

	bool m_bShow;


	public void Do(){
		m_bShow = true;
		QuestShowResult1.Init();
		_DebugButtonMain.BackToMainBtn( this.gameObject );
	}


	void Start () {
		m_bShow = false;	
	}
	


	void Update () {
		if( m_bShow ) {
			Q_GAME_STATE_RET stateRet;
			stateRet = QuestShowResult1.Do();
	
			if( stateRet == Q_GAME_STATE_RET.NEXT ) {
				QuestObj.goPanelResult.SetActive(false);
				QuestObj.goPanelUI.SetActive(true);
				m_bShow = false;
			}
		}
	}


}
