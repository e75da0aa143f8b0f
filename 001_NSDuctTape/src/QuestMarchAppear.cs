/*
 * Plays the entry of the player team at the start of a stage: each alive robot pops in after the
 * one before with a landing effect, then a start message grows, flashes and disappears. Init lays
 * out the background and ground, hides the enemy side, and turns the current timer into per-player
 * appearance times plus message times that follow the last player. Do runs each frame against
 * those times. It returns NEXT when the message is gone or, in a tutorial, as soon as the message
 * would start. The landing effect is the same ground effect that QuestMarch.Do checks before
 * leaving its state.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------------
// 徒歩移動出現シーン
//--------------------------------------
public class QuestMarchAppear {

	// プレーヤー生存リスト
	private static List<int> m_iPlayerAliveList;
	
	// プレーヤー出現開始時刻
	private static float[] m_fPlayerAppaerStartSec;
	// プレーヤー出現GroundFX 開始時刻
	private static float[] m_fPlayerGroundFXStartSec;
	// プレーヤー出現終了時刻
	private static float[] m_fPlayerAppaerEndSec;

	// スタート文言を大きくする開始時刻
	private static float m_fStartMessageStartSec;
	// スタート文言を大きくする終了時刻（フラッシュを表示時刻でもある）
	private static float m_fStartMessageScaleEndSec;
	// スタート文言のフラッシュする終了時刻
	private static float m_fStartMessageFlashEndSec;
	// スタート文言の上を終了時刻
	private static float m_fStartMessageEndSec;

	// 各Zenmaroidの上記の着地エフェクト表示フラグ
	private static bool[] m_bGroundFXDone;
	// 各Zenmaroidの上記の終了時効果音表示フラグ
	private static bool[] m_bJumbEndSEDone;
	// 開始ボイス再生済みフラグ
	private static bool m_bStartVoiceDone;

	///////////////////////////////////////
	// 初期化
	///////////////////////////////////////
	public static void Init() {
		////////////////////////////////////////////
		// 背景初期化
		////////////////////////////////////////////
		QuestObj.goBG.SetActive(true);
		
		////////////////////////////////////////////
		// 地平線初期化
		////////////////////////////////////////////
		oCommon.SetObjectPos(QuestObj.goBGGroundBase, QuestObj.posBGGroundBase.x-1024.0f, QuestObj.posBGGroundBase.y);											// 画面外
		// Uses the same stage-parity placement of the two ground pieces as the march scene.
		if((QuestCommon.m_iStage % 2) == 0) {
			oCommon.SetObjectPos(QuestObj.goBGGround[0], 0.0f, 0.0f);
			oCommon.SetObjectPos(QuestObj.goBGGround[1], 1023.0f, 0.0f);
		}
		else {
			oCommon.SetObjectPos(QuestObj.goBGGround[0], 1023.0f, 0.0f);
			oCommon.SetObjectPos(QuestObj.goBGGround[1], 0.0f, 0.0f);
		}

		////////////////////////////////////////////
		// プレーヤー初期化
		////////////////////////////////////////////
		// 乗機しているプレーヤーZenmaroid側左画面に見せる
		oCommon.SetObjectPos(QuestObj.goZenmaroidSide[0],
							QuestObj.posZenmaroidSide[0].x, QuestObj.posZenmaroidSide[0].y);

		// 乗機しているプレーヤーのZenmaroidを必要な分だけ表示
		for(int i=0; i < 6; i++) {
			int idx = QuestCommon.GetZenmaroidOrderFromIdx(0, i);
			if(idx >= 0 && idx < 3) {
				// Robots in order slots 0 to 2 are activated and then hidden, not left inactive,
				// so their ground effect can play before they move into view. Every other slot is
				// hidden through ShowZenmaroidBase.
				QuestObj.goZenmaroidBase[0, i].SetActive(true);	// GroundFX表示のため一旦ON（次の行で画面外に出す）
				oCommon.HideObject(QuestObj.goZenmaroidBase[0, i]);
			} else {
				QuestCommon.ShowZenmaroidBase(0, i, false);
			}

			// プレーヤーZenmaroidのステータスは全部見せておく（やられている場合はほとんど見えないもんだし）
			QuestCommon.SetZenmaroidStatusPos(0, i);
		}

		// プレーヤー生存リスト作成
		m_iPlayerAliveList = QuestCommon.GetAliveList(0, true, QuestCommon.CHECK_ORDER.REGULAR);

		////////////////////////////////////////////
		// 相手初期化
		////////////////////////////////////////////
		// 相手Zenmaroidのステータス位置をセット
		for(int i=0; i < 6; i++) {
			QuestCommon.SetZenmaroidStatusPos(1, i);
		}

		// 敵Zenmaroid非表示（次のステートで表示する）
		oCommon.HideObject(QuestObj.goZenmaroidSide[1]);

		// 地平線出現時点の各プレーヤーZenmaroidのジャンプ・着地情報初期化
		m_fPlayerAppaerStartSec 	= new float[m_iPlayerAliveList.Count];
		m_fPlayerGroundFXStartSec 	= new float[m_iPlayerAliveList.Count];
		m_fPlayerAppaerEndSec		= new float[m_iPlayerAliveList.Count];
		m_bGroundFXDone				= new bool[m_iPlayerAliveList.Count];
		m_bJumbEndSEDone			= new bool[m_iPlayerAliveList.Count];

		for(int i=0; i < m_iPlayerAliveList.Count; i++) {
			// Appearances are staggered 0.3 s by list position. With timer T and three alive
			// players they start at T, T+0.3 and T+0.6. Each fires its ground effect 0.2 s in and
			// finishes 0.5 s in, at T+0.5, T+0.8 and T+1.1.
			m_fPlayerAppaerStartSec[i]		= QuestCommon.m_fTimerSec + 0.3f*i;						// 0.3秒ずつずらして出現
			m_fPlayerGroundFXStartSec[i]	= m_fPlayerAppaerStartSec[i] + 0.2f;					// 0.2秒走ったら
			m_fPlayerAppaerEndSec[i]		= m_fPlayerAppaerStartSec[i] + 0.5f;					// 0.5秒かけて切り立つ
			m_bGroundFXDone[i]				= false;
			m_bJumbEndSEDone[i]				= false;
		}

		////////////////////////////////////////////
		// スタートメッセージ
		////////////////////////////////////////////
		m_bStartVoiceDone 			= false;
		// Message times come from the last list entry's appearance end, so the list must hold at
		// least one player. In the example above the message grows from T+1.1 to T+1.6, flashes
		// until T+2.6 and closes at T+3.6.
		m_fStartMessageStartSec		= m_fPlayerAppaerEndSec[m_iPlayerAliveList.Count-1] + 0.0f;		// 文言が完全に出る直前からエフェクトと文言を出す
		m_fStartMessageScaleEndSec	= m_fPlayerAppaerEndSec[m_iPlayerAliveList.Count-1] + 0.5f;		// 0.5秒かけて文言を大きくしていく
		m_fStartMessageFlashEndSec	= m_fPlayerAppaerEndSec[m_iPlayerAliveList.Count-1] + 1.5f;		// 1.0秒文言とエフェクトを出す
		m_fStartMessageEndSec		= m_fPlayerAppaerEndSec[m_iPlayerAliveList.Count-1] + 2.5f;		// 1.0秒かけて文言とエフェクトを消す

		// The sprites are chosen once here; Do only switches these objects on and off, scales them
		// and tints them.
		oCommon.SetUISprite(QuestObj.goMessage, "quest_start");
		oCommon.SetUISprite(QuestObj.goMessageFlash, "quest_start_flash");
	}

	///////////////////////////////////////
	// 今回の処理を実行（メイン・ループ）
	///////////////////////////////////////
	public static Q_GAME_STATE_RET Do()
	{
		int			idx;
		float		fPercentEaseIn4, fPercentLinear;
		Q_GAME_STATE_RET	eRet = Q_GAME_STATE_RET.CONTINUE;

		/////////////////////////////////////////////////////////////////////////
		// プレーヤー出現
		/////////////////////////////////////////////////////////////////////////
		for(int i=0; i < m_iPlayerAliveList.Count; i++) {
			idx = m_iPlayerAliveList[i];
			// During its window a robot moves from an offset of 300 right and 50 up back to its
			// home position. The move uses two progress values over the same window, one with a
			// power-4 decelerating curve and one with power 1. Its status position follows every
			// frame.
			if(QuestTimer.IsBetween(m_fPlayerAppaerStartSec[i], m_fPlayerAppaerEndSec[i])) {
				// 出現中：
				// 位置をBUILDIN_EASE_INの加速度にのっとって少し右へ飛ばしつつ、線形で同じ位置まで戻す
				fPercentEaseIn4		= oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fPlayerAppaerStartSec[i], m_fPlayerAppaerEndSec[i], oCommon.ACCEL.REDUCE, 4);
				fPercentLinear		= oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fPlayerAppaerStartSec[i], m_fPlayerAppaerEndSec[i], oCommon.ACCEL.REDUCE, 1);
				oCommon.MoveObject(QuestObj.goZenmaroidBase[0, idx], fPercentEaseIn4, fPercentLinear,
									QuestObj.posZenmaroidBase[0, idx].x+300.0f, QuestObj.posZenmaroidBase[0, idx].y+50.0f,
									QuestObj.posZenmaroidBase[0, idx].x, QuestObj.posZenmaroidBase[0, idx].y);

				// 同時にステータスも出す
				QuestCommon.SetZenmaroidStatusPos(0, idx);

				// 効果音を再生
				if(m_bJumbEndSEDone[i] == false) {
					// The landing sound plays once per player, on the first frame of its
					// appearance window.
					m_bJumbEndSEDone[i] = true;
					ManagerSFX.Play(DataSFX.content.s10_jumpEnd);
				}
			} else if(QuestTimer.IsBetween(m_fPlayerAppaerEndSec[i])) {
				// 出現済み
				// 完全に動かしきる
				oCommon.SetObjectPos(QuestObj.goZenmaroidBase[0, idx],
									QuestObj.posZenmaroidBase[0, idx].x, QuestObj.posZenmaroidBase[0, idx].y);

				// 同時にステータスも出す
				QuestCommon.SetZenmaroidStatusPos(0, idx);
			}
			
			// 着地時効果
			if(QuestTimer.IsBetween(m_fPlayerGroundFXStartSec[i])) {
				if(!m_bGroundFXDone[i]) {
					m_bGroundFXDone[i] = true;
					QuestMarch.ActivateGroundFX(idx, true);
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////
		// スタートメッセージ
		/////////////////////////////////////////////////////////////////////////
		// チュートリアル時には出さない
		// チュートリアルが入っているステージは出意味に出さなくて良い気がする
		if(!QuestTutorial.IsAvailable()) {
			// Outside a tutorial the message goes through four phases. First it scales vertically
			// from 0 to 1 on an accelerating curve while the start voice plays once. Next it holds
			// full size while the flash fades alpha from 1 to 0 on a power-2 curve. Then the flash
			// is hidden, and finally the message is hidden and NEXT is returned.
			if(QuestTimer.IsBetween(m_fStartMessageStartSec, m_fStartMessageScaleEndSec)) {
				// 大きくしていく中
				fPercentLinear = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fStartMessageStartSec, m_fStartMessageScaleEndSec, oCommon.ACCEL.GAIN, 1);
	
				// 文言を大きくしていく
				QuestObj.goMessage.SetActive(true);
				oCommon.SetObjectScale(QuestObj.goMessage, 1.0f, fPercentLinear);
				
				// 開始ボイス再生
				if(m_bStartVoiceDone == false) {
					// 開始ボイス再生済みフラグ立てる
					m_bStartVoiceDone = true;
					// 開始ボイス再生
					ManagerVoice.Play(QuestCommon.m_contentStartVoice);
				}
			} else if(QuestTimer.IsBetween(m_fStartMessageScaleEndSec, m_fStartMessageFlashEndSec)) {
				// フラッシュ中
				oCommon.SetObjectScale(QuestObj.goMessage, 1.0f, 1.0f);
	
				QuestObj.goMessageFlash.SetActive(true);
				fPercentLinear = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fStartMessageScaleEndSec, m_fStartMessageFlashEndSec, oCommon.ACCEL.GAIN, 2);
				oCommon.SetUISpriteColor(QuestObj.goMessageFlash, 1.0f, 1.0f, 1.0f, 1.0f-fPercentLinear);
			} else if(QuestTimer.IsBetween(m_fStartMessageFlashEndSec, m_fStartMessageEndSec)) {
				// フラッシュ終了中
				QuestObj.goMessageFlash.SetActive(false);
			} else if(QuestTimer.IsBetween(m_fStartMessageEndSec)) {
				// 文言出力終了
				QuestObj.goMessage.SetActive(false);
				eRet = Q_GAME_STATE_RET.NEXT;
			}
		} else {
			// チュートリアルの場合はここでNEXTしないとストップする
			if(QuestTimer.IsBetween(m_fStartMessageStartSec)) {
				// In a tutorial no message is shown, and this branch is the only place that
				// returns NEXT, once the message start time is reached.
				eRet = Q_GAME_STATE_RET.NEXT;
			}
		}

		return(eRet);
	}
}
