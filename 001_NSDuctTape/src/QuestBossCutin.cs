/*
 * Runs the boss intro cut-in as a state step. Init checks that the current stage is the last one
 * and has a pilot_name. If so, it stamps absolute phase times from QuestCommon.m_fTimerSec, resets
 * the cut-in objects and returns CONTINUE. Otherwise it returns NEXT and touches nothing. Do is
 * then called repeatedly, and on each call several independent timeline blocks compare the shared
 * timer with those stored times. Together they open and close the screen, shrink and slide the
 * labels, shake panels, and slide the zenmaroid art, its name and the stand graphic. All of this
 * state is static, so Init must run before Do, and only one cut-in can play at a time.
 */
using UnityEngine;

public class QuestBossCutin
{
	private static float m_fNameScaleMin = 1.0f;
	/// <summary>
	/// Derived from the minimum when the type is initialised, so this is 2.0: labels start at
	/// double size and shrink to 1.0.
	/// </summary>
	private static float m_fNameScaleMax = m_fNameScaleMin * 2;

	/// <summary>
	/// The position label uses its own pair, again 1.0 and 2.0, so it can be tuned apart from the
	/// name label.
	/// </summary>
	private static float m_fPositionScaleMin = 1.0f;
	private static float m_fPositionScaleMax = m_fPositionScaleMin * 2;

	/// <summary>
	/// These are absolute times on QuestCommon.m_fTimerSec's clock, written only by Init.
	/// </summary>
	static float m_fStartSec;
	static float m_fOpenCutinEndSec;
	static float m_fReduceNameScaleStartSec;
	static float m_fReduceNameScaleEndSec;
	static float m_fShakeEndSec;
	static float m_fMoveZenmaroidInStartSec;
	static float m_fMoveZenmaroidInEndSec;
	static float m_fMoveZenmaroidNameInStartSec;
	static float m_fMoveZenmaroidNameInEndSec;
	static float m_fFrameOutStartSec;
	static float m_fCloseCutinStartSec;
	static float m_fEndSec;

	/// <summary>
	/// Makes the cut-in sound play once per run; Init clears it.
	/// </summary>
	static bool m_bCutinSEDone;

	/// <summary>
	/// Returns NEXT without any setup when the stage is not the last or has no pilot_name, so the
	/// caller skips this step.
	/// </summary>
	public static Q_GAME_STATE_RET Init()
	{
		Q_GAME_STATE_RET retState = Q_GAME_STATE_RET.NEXT;

		// 以下の条件を満たしていたら着手
		// １．最後の敵シーンにいる
		// ２．pilot_nameが登録されている
		if(QuestCommon.m_iStage == QuestData.stages.Count - 1
		&& !string.IsNullOrEmpty(QuestData.stages[QuestCommon.m_iStage].pilot_name))
		{
			// 初期化
			m_fStartSec = QuestCommon.m_fTimerSec;
			// Offsets from start: open 0–0.5, name shrink 0–0.5, shake 0.5–1.0, art and name slide
			// in 0.5–1.0, slide out 3.0–3.5, close 3.5–4.0, end at 4.0.
			m_fOpenCutinEndSec = QuestCommon.m_fTimerSec + 0.5f;
			m_fReduceNameScaleStartSec = QuestCommon.m_fTimerSec;
			m_fReduceNameScaleEndSec = QuestCommon.m_fTimerSec + 0.5f;
			m_fShakeEndSec = QuestCommon.m_fTimerSec + 1.0f;
			m_fMoveZenmaroidInStartSec = QuestCommon.m_fTimerSec + 0.5f;
			m_fMoveZenmaroidInEndSec = QuestCommon.m_fTimerSec + 1.0f;
			m_fMoveZenmaroidNameInStartSec = QuestCommon.m_fTimerSec + 0.5f;
			m_fMoveZenmaroidNameInEndSec = QuestCommon.m_fTimerSec + 1.0f;
			m_fFrameOutStartSec = QuestCommon.m_fTimerSec + 3.0f;
			m_fCloseCutinStartSec = QuestCommon.m_fTimerSec + 3.5f;
			m_fEndSec = QuestCommon.m_fTimerSec + 4.0f;

			// カットイン開始
			#region クエストカットイン ON
			QuestObj.goPanelCutin.SetActive(true);
			QuestObj.goCutinBossBase.SetActive(true);

			// The debug flag only stops the frame being shown; the scale below is still set to
			// zero height.
			if(!QuestDebug.noCutinFrameShow)
				QuestObj.goCutinBossScreen.SetActive(true);

			// Width 1024, height 0: the screen starts closed, and Do grows the height to 1024.
			oCommon.SetObjectScale(QuestObj.goCutinBossScreen, 1024, 0);
			
			// The labels stay hidden until Do reaches the shrink window, which activates them.
			QuestObj.goCutinBossTxtName.SetActive(false);
			QuestObj.goCutinBossTxtPosition.SetActive(false);
			QuestObj.goCutinBossTxtZenmaroidName.SetActive(false);
			
			// Do slides these labels 2000 to the right while closing, so they are put back at
			// their home positions for each run.
			oCommon.SetObjectPos(QuestObj.goCutinBossTxtName,
								 QuestObj.posCutinBossTxtName.x,
								 QuestObj.posCutinBossTxtName.y);
			
			oCommon.SetObjectPos(QuestObj.goCutinBossTxtPosition,
								 QuestObj.posCutinBossTxtPosition.x,
								 QuestObj.posCutinBossTxtPosition.y);
			
			// This stays hidden until the slide-in window activates it.
			QuestObj.goCutinBossZenmaroid.SetActive(false);

			QuestObj.goUIDark.SetActive(true);
			#endregion
			
			// 文字列の表示
			#region 文字列の表示
			// 文字列の設定
			oCommon.SetUILabelText(QuestObj.goCutinBossTxtName, QuestData.stages[QuestCommon.m_iStage].pilot_name);
			// Reads enemies[0], so the last stage needs at least one enemy or the index throws.
			oCommon.SetUILabelText(QuestObj.goCutinBossTxtZenmaroidName, QuestData.stages[QuestCommon.m_iStage].enemies[0].zenmaroid_name);
			oCommon.SetUILabelText(QuestObj.goCutinBossTxtPosition, string.Empty);	// 空文字が設定された場合にサイズが確保できない不具合対応
			#endregion

			// 3Dモデルの設定
			#region 3Dモデルの設定
			QuestObj.goCutinBossStand.SetActive(false);

			// The texture is used only if LateResource reports Complete right after construction.
			// This code does not check again, so an incomplete load leaves the stand hidden for
			// this run.
			string strModelLoad = QuestData.stages[QuestCommon.m_iStage].pilot_graphic;
            if (!string.IsNullOrEmpty(strModelLoad) && !QuestDebug.noCutinCharacterLoad)
            {
                LateResource cLateResource = new LateResource(strModelLoad);

                Debug.Log("QuestBossCutin.Init() Complete=" + cLateResource.Complete);

                if (cLateResource.Complete && !QuestDebug.noCutinCharacterShow)
                {
                    QuestObj.goCutinBossStand.GetComponent<UITexture>().mainTexture = cLateResource.GetGraphic();
                    QuestObj.goCutinBossStand.SetActive(true);
                    oCommon.SetObjectPos(QuestObj.goCutinBossStand, QuestObj.posCutinBossStand.x, QuestObj.posCutinBossStand.y);
                }
            }
			#endregion

			// ゼンマロイドパーツの設定
			#region ゼンマロイドパーツの設定
			for(int iParts = 0; iParts < 4; iParts++)
			{
				// This copies from goZenmaroidParts[1, 0, iParts] for four parts. The depth is
				// copied even when the debug flag stops the texture copy, which keeps draw order
				// matching the source parts.
				UITexture origin = QuestObj.goZenmaroidParts[1, 0, iParts].GetComponent<UITexture>();
				UITexture cutin = QuestObj.goCutinBossZenmaroidParts[iParts].GetComponent<UITexture>();

				if(!QuestDebug.noCutinZenmaroidShow)
					cutin.mainTexture = origin.mainTexture;

				cutin.depth = origin.depth;
			}
			#endregion

			// The latch is re-armed so the next open phase plays the sound.
			m_bCutinSEDone = false;

			retState = Q_GAME_STATE_RET.CONTINUE;
		}

		return retState;
	}

	/// <summary>
	/// The blocks below are separate if/else chains that are all evaluated each call, so
	/// overlapping phases (for example shrink, open and later the shake) animate in the same frame.
	/// </summary>
	public static Q_GAME_STATE_RET Do()
	{
		Q_GAME_STATE_RET retState = Q_GAME_STATE_RET.CONTINUE;

		// 全て動かす
		float fPercent;

		// スクリーンの開閉
		#region スクリーンの開閉
		if(QuestTimer.IsBetween(m_fStartSec, m_fOpenCutinEndSec))
		{
			// The height and the dark overlay's alpha follow fPercent: height 1024·p and alpha
			// 0.5·p, so the overlay reaches half opacity when fully open.
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fStartSec, m_fOpenCutinEndSec, oCommon.ACCEL.REDUCE, (int)1);
			oCommon.SetObjectScale(QuestObj.goCutinBossScreen, 1024, 1024 * fPercent);

			oCommon.SetUISpriteColor(QuestObj.goUIDark, 0, 0, 0, 0.5f * fPercent);
			// This branch runs every frame of the open window, so the latch keeps the sound to one
			// play.
			if(!m_bCutinSEDone)
			{
				m_bCutinSEDone = true;
				ManagerSFX.Play(DataSFX.content.s17_cutin);
			}
		}
		else if(QuestTimer.IsBetween(m_fOpenCutinEndSec, m_fCloseCutinStartSec))
		{
			// Holds the full size and alpha from the end of opening until closing starts, so the
			// end state is exact whatever the last opening frame was.
			oCommon.SetObjectScale(QuestObj.goCutinBossScreen, 1024, 1024);

			oCommon.SetUISpriteColor(QuestObj.goUIDark, 0, 0, 0, 0.5f);
		}
		else if(QuestTimer.IsBetween(m_fCloseCutinStartSec, m_fEndSec))
		{
			// This mirrors the opening using 1 − p with GAIN easing, so the height goes from 1024
			// to 0 over 3.5–4.0.
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fCloseCutinStartSec, m_fEndSec, oCommon.ACCEL.GAIN, (int)1);
			oCommon.SetObjectScale(QuestObj.goCutinBossScreen, 1024, 1024 * (1 - fPercent));

			oCommon.SetUISpriteColor(QuestObj.goUIDark, 0, 0, 0, 0.5f * (1 - fPercent));
		}
		else if(QuestTimer.IsBetween(m_fEndSec))
		{
			// Any time at or after the end snaps the height to zero and removes the overlay.
			oCommon.SetObjectScale(QuestObj.goCutinBossScreen, 1024, 0);
			QuestObj.goUIDark.SetActive(false);
		}
		#endregion

		// 文字列の表示、更新
		#region 文字列の表示、更新
		if(QuestTimer.IsBetween(m_fReduceNameScaleStartSec, m_fReduceNameScaleEndSec))
		{
			QuestObj.goCutinBossTxtName.SetActive(true);
			QuestObj.goCutinBossTxtPosition.SetActive(true);

			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fReduceNameScaleStartSec, m_fReduceNameScaleEndSec, oCommon.ACCEL.GAIN, (int)1);
			// The ratio is 1 + 1·(1 − p): 2.0 at p = 0, 1.5 at p = 0.5, 1.0 at p = 1.
			float ratio = m_fNameScaleMin + (m_fNameScaleMax - m_fNameScaleMin) * (1-fPercent);
			oCommon.SetObjectScale(QuestObj.goCutinBossTxtName, ratio, ratio);

			ratio = m_fPositionScaleMin + (m_fPositionScaleMax - m_fPositionScaleMin) * (1-fPercent);
			oCommon.SetObjectScale(QuestObj.goCutinBossTxtPosition, ratio, ratio);
		}
		else if(QuestTimer.IsBetween(m_fReduceNameScaleEndSec))
		{
			// After the window the labels snap to the minimum scale, so they rest at exactly 1.0.
			oCommon.SetObjectScale(QuestObj.goCutinBossTxtName, m_fNameScaleMin, m_fNameScaleMin);
			oCommon.SetObjectScale(QuestObj.goCutinBossTxtPosition, m_fPositionScaleMin, m_fPositionScaleMin);
		}

		if(QuestTimer.IsBetween(m_fCloseCutinStartSec, m_fEndSec))
		{
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fCloseCutinStartSec, m_fEndSec, oCommon.ACCEL.GAIN, (int)1);
			// While closing, both labels slide 2000 units right from their home positions.
			oCommon.MoveObject(QuestObj.goCutinBossTxtName, fPercent,
							   QuestObj.posCutinBossTxtName.x,
							   QuestObj.posCutinBossTxtName.y,
							   QuestObj.posCutinBossTxtName.x + 2000,
							   QuestObj.posCutinBossTxtName.y);

			oCommon.MoveObject(QuestObj.goCutinBossTxtPosition, fPercent,
							   QuestObj.posCutinBossTxtPosition.x,
							   QuestObj.posCutinBossTxtPosition.y,
							   QuestObj.posCutinBossTxtPosition.x + 2000,
							   QuestObj.posCutinBossTxtPosition.y);
		}
		else if(QuestTimer.IsBetween(m_fEndSec))
		{
			// After the end, both labels are hidden; Init restores their positions for the next
			// run.
			QuestObj.goCutinBossTxtName.SetActive(false);
			QuestObj.goCutinBossTxtPosition.SetActive(false);
		}
		#endregion

		// カットインの矩形を画面の左上ギリギリへシェイクさせる
		#region カットインの矩形を画面の左上ギリギリへシェイクさせる
		if(QuestTimer.IsBetween(m_fReduceNameScaleEndSec, m_fShakeEndSec))
		{
			// The shake runs from the end of the name shrink (0.5 s) to 1.0 s.
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fReduceNameScaleEndSec, m_fShakeEndSec, oCommon.ACCEL.NONE, (int)1);

			// The bounds decay with time: −10 and 10 at the start, −5 and 5 halfway. The int cast
			// truncates toward zero, so late frames reach 0.
			int abs = -(int)((1 - fPercent) * 10);
			int pos = (int)((1 - fPercent) * 10);
			QuestShowShake.Do(QuestObj.goCutinBossScreenBase, abs, pos, abs, pos);
			QuestShowShake.Do(QuestObj.goPanelGame, abs, pos, abs, pos);
			QuestShowShake.Do(QuestObj.goPanelBG, abs, pos, abs, pos);
		}
		else if(QuestTimer.IsBetween(m_fShakeEndSec))
		{
			// After the shake window, the three objects are handed to End on every later call.
			QuestShowShake.End(QuestObj.goCutinBossScreenBase);
			QuestShowShake.End(QuestObj.goPanelGame);
			QuestShowShake.End(QuestObj.goPanelBG);
		}
		#endregion

		// ゼンマロイドをフレームで回転して表示
		#region ゼンマロイドをフレームで回転して表示
		if(QuestTimer.IsBetween(m_fMoveZenmaroidInStartSec, m_fMoveZenmaroidInEndSec))
		{
			// The art slides in from 2000 units left of its home position, with REDUCE easing.
			QuestObj.goCutinBossZenmaroid.SetActive(true);

			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fMoveZenmaroidInStartSec, m_fMoveZenmaroidInEndSec, oCommon.ACCEL.REDUCE, (int)1);
			oCommon.MoveObject(QuestObj.goCutinBossZenmaroid, fPercent,
							   QuestObj.posCutinBossZenmaroid.x - 2000,
							   QuestObj.posCutinBossZenmaroid.y,
							   QuestObj.posCutinBossZenmaroid.x,
							   QuestObj.posCutinBossZenmaroid.y);
		}
		else if(QuestTimer.IsBetween(m_fMoveZenmaroidInEndSec, m_fFrameOutStartSec))
		{
			// Holds at home from 1.0 s until the slide-out starts at 3.0 s.
			oCommon.SetObjectPos(QuestObj.goCutinBossZenmaroid,
								 QuestObj.posCutinBossZenmaroid.x,
								 QuestObj.posCutinBossZenmaroid.y);
		}
		else if(QuestTimer.IsBetween(m_fFrameOutStartSec, m_fCloseCutinStartSec))
		{
			// Slides 2000 units right during 3.0–3.5. No branch covers 3.5–4.0, so the art stays
			// where the slide-out left it until the end hides it.
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fFrameOutStartSec, m_fCloseCutinStartSec, oCommon.ACCEL.GAIN, (int)1);
			oCommon.MoveObject(QuestObj.goCutinBossZenmaroid, fPercent,
							   QuestObj.posCutinBossZenmaroid.x,
							   QuestObj.posCutinBossZenmaroid.y,
							   QuestObj.posCutinBossZenmaroid.x + 2000,
							   QuestObj.posCutinBossZenmaroid.y);
		}
		else if(QuestTimer.IsBetween(m_fEndSec))
		{
			// Hidden only at the end time, later than the zenmaroid name.
			QuestObj.goCutinBossZenmaroid.SetActive(false);
		}
		#endregion

		// ゼンマロイド名をフレームで回転して表示
		#region ゼンマロイド名をフレームで回転して表示
		if(QuestTimer.IsBetween(m_fMoveZenmaroidNameInStartSec, m_fMoveZenmaroidNameInEndSec))
		{
			// Uses the same timing and path as the art above, so the name travels with it.
			QuestObj.goCutinBossTxtZenmaroidName.SetActive(true);

			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fMoveZenmaroidNameInStartSec, m_fMoveZenmaroidNameInEndSec, oCommon.ACCEL.REDUCE, (int)1);
			oCommon.MoveObject(QuestObj.goCutinBossTxtZenmaroidName, fPercent,
							   QuestObj.posCutinBossTxtZenmaroidName.x - 2000,
							   QuestObj.posCutinBossTxtZenmaroidName.y,
							   QuestObj.posCutinBossTxtZenmaroidName.x,
							   QuestObj.posCutinBossTxtZenmaroidName.y);
		}
		else if(QuestTimer.IsBetween(m_fMoveZenmaroidNameInEndSec, m_fFrameOutStartSec))
		{
			oCommon.SetObjectPos(QuestObj.goCutinBossTxtZenmaroidName,
								 QuestObj.posCutinBossTxtZenmaroidName.x,
								 QuestObj.posCutinBossTxtZenmaroidName.y);
		}
		else if(QuestTimer.IsBetween(m_fFrameOutStartSec, m_fCloseCutinStartSec))
		{
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fFrameOutStartSec, m_fCloseCutinStartSec, oCommon.ACCEL.GAIN, (int)1);
			oCommon.MoveObject(QuestObj.goCutinBossTxtZenmaroidName, fPercent,
							   QuestObj.posCutinBossTxtZenmaroidName.x,
							   QuestObj.posCutinBossTxtZenmaroidName.y,
							   QuestObj.posCutinBossTxtZenmaroidName.x + 2000,
							   QuestObj.posCutinBossTxtZenmaroidName.y);
		}
		else if(QuestTimer.IsBetween(m_fCloseCutinStartSec))
		{
			// The name is hidden from the start of closing, while the art is only hidden at the
			// end.
			QuestObj.goCutinBossTxtZenmaroidName.SetActive(false);
		}
		#endregion

		// 3Dモデルの表示フレーム移動
		#region 3Dモデルの表示フレーム移動
		if(QuestTimer.IsBetween(m_fCloseCutinStartSec, m_fEndSec))
		{
			// The stand slides 2000 units left while closing, the opposite way to the labels and
			// the art.
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fCloseCutinStartSec, m_fEndSec, oCommon.ACCEL.GAIN, (int)1);
			oCommon.MoveObject(QuestObj.goCutinBossStand, fPercent,
							   QuestObj.posCutinBossStand.x,
							   QuestObj.posCutinBossStand.y,
							   QuestObj.posCutinBossStand.x - 2000,
							   QuestObj.posCutinBossStand.y);
		}
		else if(QuestTimer.IsBetween(m_fEndSec))
		{
			// Hidden after the end; Init reactivates it only when the graphic loads.
			QuestObj.goCutinBossStand.SetActive(false);
		}
		#endregion

		// 演出の終了
		#region 演出の終了
		if(QuestTimer.IsBetween(m_fEndSec))
		{
			// Closes the cut-in and shows the zenmaroid status again, which QuestBossWarning.Init
			// hides.
			QuestObj.goCutinBossBase.SetActive(false);

			QuestCommon.ShowZenmaroidStatusPos(true);

			// NEXT is returned from the end time onward, and stays so on any later call.
			retState = Q_GAME_STATE_RET.NEXT;
		}
		#endregion

		return retState;
	}
}
