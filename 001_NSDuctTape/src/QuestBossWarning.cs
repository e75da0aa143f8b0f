/*
 * Plays the boss warning before the last stage outside the tutorial. Init stamps a 5-second
 * schedule from QuestCommon.m_fTimerSec, saves the backing's Y scale, and hides the frames,
 * backing and text. It also hides the zenmaroid status, stops BGM, starts the siren and a voice
 * line, and returns CONTINUE. When the conditions fail, it returns NEXT and changes nothing. Each
 * Do call pulses a red backdrop once per second and runs the frames, backing and text through
 * their phases. At 5 seconds it hides the warning, stops the siren and returns NEXT.
 */
using UnityEngine;

public class QuestBossWarning
{
	static float m_fStartSec;

	/// <summary>
	/// Offsets from start: frames in 0.5, window open 1.0, text ends 3.0, window closed 4.0, frames
	/// out 4.5, end 5.0.
	/// </summary>
	static float m_fMoveFrameInEndSec;
	static float m_fOpenWindowEndSec;
	static float m_fShowTextEndSec;
	static float m_fCloseWindowEndSec;
	static float m_fMoveFrameOutEndSec;

	static float m_fEndSec;

    /// <summary>
    /// Holds the backing's full Y scale. Do scales it from 0 up to this value and back down, so it
    /// has to be captured before Do changes it.
    /// </summary>
    static float m_scaleCutinWarningWindowBackY_Backup;

	public static Q_GAME_STATE_RET Init()
	{
		//------------------
		// 処理
		//------------------
		Q_GAME_STATE_RET retState = Q_GAME_STATE_RET.NEXT;

		// 以下の条件を満たしていたら着手
		// １．チュートリアルバトルではない
		// ２．最後の敵シーンにいる
		if(!QuestTutorial.IsAvailable()
		&& QuestCommon.m_iStage == QuestData.stages.Count - 1)
		{
			// 初期化
			m_fStartSec = QuestCommon.m_fTimerSec;
			m_fMoveFrameInEndSec = QuestCommon.m_fTimerSec + 0.5f;
			m_fOpenWindowEndSec = QuestCommon.m_fTimerSec + 1.0f;
			m_fShowTextEndSec = QuestCommon.m_fTimerSec + 3.0f;
			m_fCloseWindowEndSec = QuestCommon.m_fTimerSec + 4.0f;
			m_fMoveFrameOutEndSec = QuestCommon.m_fTimerSec + 4.5f;
			m_fEndSec = QuestCommon.m_fTimerSec + 5.0f;

            m_scaleCutinWarningWindowBackY_Backup = QuestObj.goCutinWarningWindowBack.transform.localScale.y;

			// カットイン開始
			#region クエストカットイン ON
			QuestObj.goPanelCutin.SetActive(true);
			// The drama theater is deactivated here, and QuestBossTalk.Do treats an inactive
			// theater as finished.
			QuestObj.goCutinBossDramaTheater.SetActive(false);
			QuestObj.goCutinWarningBase.SetActive(true);
			QuestObj.goCutinWarningBack.SetActive(true);
			// The backdrop starts red with alpha 0; Do drives the alpha.
			oCommon.SetUISpriteColor(QuestObj.goCutinWarningBack, 1f, 0f, 0f, 0f);
			
			// All frames are hidden, but Do only animates indices 0 and 1, so the array needs at
			// least two entries.
			for(int i = 0; i < QuestObj.goCutinWarningWindowFrame.Length;i++)
				QuestObj.goCutinWarningWindowFrame[i].SetActive(false);

			QuestObj.goCutinWarningWindowBack.SetActive(false);

			QuestObj.goCutinWarningWindowString.SetActive(false);
			#endregion
            
            // This hides the zenmaroid status; QuestBossCutin.Do is the shown code that shows it
            // again.
            QuestCommon.ShowZenmaroidStatusPos(false);

			ManagerBGM.Stop();
			// The siren is started with a true flag and stopped explicitly at the end of Do.
			ManagerSFX.Play(DataSFX.content.s07_bossSiren, true);
			ManagerVoice.Play(DataVoice.content.v15_meetBoss);

			retState = Q_GAME_STATE_RET.CONTINUE;
		}

		return retState;
	}

	public static Q_GAME_STATE_RET Do()
	{
		Q_GAME_STATE_RET retState = Q_GAME_STATE_RET.CONTINUE;

		// サイレンの点滅
		float fCirculation = (QuestCommon.m_fTimerSec - m_fStartSec) - (int)(QuestCommon.m_fTimerSec - m_fStartSec);
		// fCirculation is the fractional part of the elapsed seconds, which gives a triangle
		// pulse. At 2.3 s the alpha is 0.3, at 2.5 s it peaks at 0.5, and at 2.8 s it falls back
		// to 0.2.
		if(fCirculation <= 0.5f)
		{
			oCommon.SetUISpriteColor(QuestObj.goCutinWarningBack, 1f, 0f, 0f, fCirculation);
		}
		else
		{
			oCommon.SetUISpriteColor(QuestObj.goCutinWarningBack, 1f, 0f, 0f, 1f - fCirculation);
		}

		float fPercent;

		// フレームの移動 待機→１Ｐ側のヤツが所定の位置までスライドしてくる
		if(QuestTimer.IsBetween(m_fStartSec, m_fMoveFrameInEndSec))
		{
			QuestObj.goCutinWarningWindowFrame[0].SetActive(true);
			QuestObj.goCutinWarningWindowFrame[1].SetActive(true);

			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fStartSec, m_fMoveFrameInEndSec, oCommon.ACCEL.NONE, (int)0);
			// The frames enter from opposite sides, 960 units away: frame 0 from the left at y 11,
			// frame 1 from the right at y −11.
			oCommon.MoveObject(QuestObj.goCutinWarningWindowFrame[0], fPercent,
							    QuestObj.posCutinWarningWindowFrame[0].x - 480 * 2,
							    11 + 0,
							    QuestObj.posCutinWarningWindowFrame[0].x,
							    11 + 0);
			oCommon.MoveObject(QuestObj.goCutinWarningWindowFrame[1], fPercent,
							    QuestObj.posCutinWarningWindowFrame[1].x + 480 * 2,
							    -11,
							    QuestObj.posCutinWarningWindowFrame[1].x,
							    -11);
		}
		else if(QuestTimer.IsBetween(m_fMoveFrameInEndSec, m_fOpenWindowEndSec))
		{
			// 向き合う側
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fMoveFrameInEndSec, m_fOpenWindowEndSec, oCommon.ACCEL.GAIN, (int)1);
			// The frames move vertically from y ±11 to their stored positions. The added term is
			// multiplied by 0, so the start y is effectively 11.
			oCommon.MoveObject(QuestObj.goCutinWarningWindowFrame[0], fPercent,
							    QuestObj.posCutinWarningWindowFrame[0].x,
							    11 + 0 * (1 - fPercent),
							    QuestObj.posCutinWarningWindowFrame[0].x,
							    QuestObj.posCutinWarningWindowFrame[0].y);
			oCommon.MoveObject(QuestObj.goCutinWarningWindowFrame[1], fPercent,
							    QuestObj.posCutinWarningWindowFrame[1].x,
							    -11 - 0 * (1 - fPercent),
							    QuestObj.posCutinWarningWindowFrame[1].x,
							    QuestObj.posCutinWarningWindowFrame[1].y);

			// 背景
            QuestObj.goCutinWarningWindowBack.SetActive(true);
            // Grows the backing's Y scale from 0 to the saved full value, keeping its current X
            // scale.
            oCommon.SetObjectScale(QuestObj.goCutinWarningWindowBack, 
                                   QuestObj.goCutinWarningWindowBack.transform.localScale.x,
                                   m_scaleCutinWarningWindowBackY_Backup * fPercent);
		}
		else if(QuestTimer.IsBetween(m_fOpenWindowEndSec, m_fShowTextEndSec))
		{
			// 向き合う側
			oCommon.SetObjectPos(QuestObj.goCutinWarningWindowFrame[0], QuestObj.posCutinWarningWindowFrame[0].x, QuestObj.posCutinWarningWindowFrame[0].y);
			// From 1.0 to 3.0 s the frames and backing are pinned to their open state.
			oCommon.SetObjectPos(QuestObj.goCutinWarningWindowFrame[1], QuestObj.posCutinWarningWindowFrame[1].x, QuestObj.posCutinWarningWindowFrame[1].y);
            
            // 背景
            oCommon.SetObjectScale(QuestObj.goCutinWarningWindowBack,
                                   QuestObj.goCutinWarningWindowBack.transform.localScale.x,
                                   m_scaleCutinWarningWindowBackY_Backup);
		}
		else if(QuestTimer.IsBetween(m_fShowTextEndSec, m_fCloseWindowEndSec))
		{
			// 向き合う側
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fShowTextEndSec, m_fCloseWindowEndSec, oCommon.ACCEL.REDUCE, (int)1);
			// With REDUCE easing, the frames return to y ±11 and the backing shrinks to 0 over
			// 3.0–4.0.
			oCommon.MoveObject(QuestObj.goCutinWarningWindowFrame[0], fPercent,
							    QuestObj.posCutinWarningWindowFrame[0].x,
							    QuestObj.posCutinWarningWindowFrame[0].y,
							    QuestObj.posCutinWarningWindowFrame[0].x,
							    11);
			oCommon.MoveObject(QuestObj.goCutinWarningWindowFrame[1], fPercent,
							    QuestObj.posCutinWarningWindowFrame[1].x,
							    QuestObj.posCutinWarningWindowFrame[1].y,
							    QuestObj.posCutinWarningWindowFrame[1].x,
							    -11);

            // 背景
            oCommon.SetObjectScale(QuestObj.goCutinWarningWindowBack,

                                    QuestObj.goCutinWarningWindowBack.transform.localScale.x,
                                    m_scaleCutinWarningWindowBackY_Backup * (1 - fPercent));
		}
		else if(QuestTimer.IsBetween(m_fCloseWindowEndSec, m_fMoveFrameOutEndSec))
		{
			// Each frame leaves on the side opposite to where it entered: frame 0 moves right and
			// frame 1 moves left.
			QuestObj.goCutinWarningWindowBack.SetActive(false);

			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fCloseWindowEndSec, m_fMoveFrameOutEndSec, oCommon.ACCEL.NONE, (int)0);
			oCommon.MoveObject(QuestObj.goCutinWarningWindowFrame[0], fPercent,
							    QuestObj.posCutinWarningWindowFrame[0].x,
							    11 + 0,
							    QuestObj.posCutinWarningWindowFrame[0].x + 480 * 2,
							    11 + 0);
			oCommon.MoveObject(QuestObj.goCutinWarningWindowFrame[1], fPercent,
							    QuestObj.posCutinWarningWindowFrame[1].x,
							    -11,
							    QuestObj.posCutinWarningWindowFrame[1].x - 480 * 2,
							    -11);
		}
		else if(QuestTimer.IsBetween(m_fMoveFrameOutEndSec))
		{
			// After 4.5 s both frames are hidden.
			QuestObj.goCutinWarningWindowFrame[0].SetActive(false);
			QuestObj.goCutinWarningWindowFrame[1].SetActive(false);
		}

		// 文字列の表示
		#region 文字列の表示
		if(QuestTimer.IsBetween(m_fOpenWindowEndSec, m_fShowTextEndSec))
		{
			// The text is visible only from 1.0 to 3.0 s, while the window is fully open.
			QuestObj.goCutinWarningWindowString.SetActive(true);
		}
		else if(QuestTimer.IsBetween(m_fShowTextEndSec))
		{
			QuestObj.goCutinWarningWindowString.SetActive(false);
		}
		#endregion

		// 演出の終了
		#region 演出の終了
		if(QuestTimer.IsBetween(m_fEndSec))
		{
			// The backdrop pulse keeps running until this point, when the whole warning base is
			// hidden and the siren stopped.
			QuestObj.goCutinWarningBase.SetActive(false);
			ManagerSFX.Stop(DataSFX.content.s07_bossSiren);
			retState = Q_GAME_STATE_RET.NEXT;
		}
		#endregion

		return retState;
	}
}
