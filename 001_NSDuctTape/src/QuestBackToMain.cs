/*
 * Runs the quest exit state. Init clears the loaded flag and stops the BGM. Do is then called
 * every frame: it starts one scene change chosen by m_eNextScene and returns NEXT every time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// クエストを終えてメイン画面(GameMain)へ戻る。クリアとギブアップは結果を持って戻る（ドラマがあればドラマへ）。
/// </summary>
public class QuestBackToMain
{
	public enum NEXT_SCENE
	{
		afterClear,
		afterGiveUp,
		afterCommError,
		afterTutorial,
	};

	public static NEXT_SCENE m_eNextScene;
	static bool m_bLoadDone;

	public static void Init()
	{
		m_bLoadDone = false;
		ManagerBGM.Stop();
	}

	// シーン読み込みは1回だけ。読み込み完了まで毎フレーム呼ばれる。
	public static Q_GAME_STATE_RET Do()
	{
		if( ! m_bLoadDone )
		{
			m_bLoadDone = true;
			switch( m_eNextScene )
			{
				case NEXT_SCENE.afterClear:
					MyApplication.FinishQuest( QuestData.cMarchBegin, QuestData.cClear );
					break;
				case NEXT_SCENE.afterGiveUp:
					MyApplication.FinishQuest( QuestData.cMarchBegin, QuestData.cGameOver );
					break;
				// Communication-error and tutorial exits return to the QuestReturn room of
				// GameMain without a quest result.
				default:
					MyApplication.LoadLevel( "GameMain", new object[] { new Dictionary<string,object> { { "room", MyApplication.QuestReturn } } } );
					break;
			}
		}
		return Q_GAME_STATE_RET.NEXT;
	}
}
