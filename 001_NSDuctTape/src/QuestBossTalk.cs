/*
 * On the last stage with an open_drama other than −1, Init starts that drama on the DramaTheater,
 * hides the menu bar and returns CONTINUE. Otherwise it returns NEXT. Do waits for the theater to
 * finish, then restores the menu bar and stops BGM.
 */
using UnityEngine;

public class QuestBossTalk
{
	static DramaTheater m_cDramaTheater;
    static float m_scaleCutinWarningWindowBackY_Backup;

	static float m_fEndSec;

	public static Q_GAME_STATE_RET Init()
	{
		Q_GAME_STATE_RET retState = Q_GAME_STATE_RET.NEXT;

		// 最後の戦いで、ドラマを再生できる場合
		if(QuestCommon.m_iStage == QuestData.stages.Count - 1)
		{
			if(QuestData.stages[QuestCommon.m_iStage].open_drama != -1)
			{
				QuestObj.goCutinBossDramaTheater.SetActive(true);
				oCommon.SetObjectPos(QuestObj.goCutinBossDramaTheater, 0, 0);

				m_cDramaTheater = QuestObj.goCutinBossDramaTheater.GetComponent<DramaTheater>();
				m_cDramaTheater.Play((int)QuestData.stages[QuestCommon.m_iStage].open_drama);
				
				QuestObj.goMenuBarBase.SetActive(false);

				retState = Q_GAME_STATE_RET.CONTINUE;
			}
		}

		return retState;
	}

	public static Q_GAME_STATE_RET Do()
	{
		Q_GAME_STATE_RET retState = Q_GAME_STATE_RET.CONTINUE;

		// The end is detected only by the theater object being missing or inactive, so the drama
		// has to deactivate that GameObject for this step to finish.
		if(QuestObj.goCutinBossDramaTheater == null
		|| !QuestObj.goCutinBossDramaTheater.activeSelf)
		{
			QuestObj.goMenuBarBase.SetActive(true);

			ManagerBGM.Stop();
			retState = Q_GAME_STATE_RET.NEXT;
		}

		return retState;
	}
}
