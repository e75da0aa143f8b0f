/*
 * Runs the march scene between stages: the alive player robots hop up, ride a scrolling ground
 * strip that eases into place, and land, while the enemy side slides in from the left. Init turns
 * the current timer into a fixed schedule of start and end times. These are held in static fields
 * and in arrays with one slot per alive player. Do is called each frame and compares
 * QuestCommon.m_fTimerSec with that schedule to pose objects, firing effects and sounds once
 * through per-player flags. On the last stage with a boss face, Do also fades out the normal
 * ground and switches on the boss background before returning NEXT. Init must run before Do,
 * because Do reads the arrays Init allocates.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------------
// 徒歩移動シーン
//--------------------------------------
public class QuestMarch {

	// プレーヤー生存リスト
	private static List<int> m_iPlayerAliveList;

	// 敵生存リスト
	private static List<int> m_iEnemyAliveList;

	// プレーヤージャンプ開始時刻
	private static float[] m_fPlayerJumpStartSec;
	// プレーヤージャンプ終了時刻
	private static float[] m_fPlayerJumpEndSec;
	// プレーヤー前かがみ終了時刻
	private static float[] m_fPlayerBendForwardEndSec;
	// プレーヤー後ろかがみ開始時刻
	private static float[] m_fPlayerBendBackStartSec;
	// プレーヤー着地開始時刻
	private static float[] m_fPlayerLandStartSec;
	// プレーヤー着地終了時刻
	private static float[] m_fPlayerLandEndSec;

	// 背景スクロール開始時刻
	private static float m_fScrollStartSec;
	// 背景スクロール速度下げ開始時刻
	private static float m_fScrollReduceStartSec;
	// 背景スクロール終了時刻
	private static float m_fScrollEndSec;

	// 通常背景消去開始時刻
	private static float m_fDisappearNormalBGStartSec;
	// 通常背景消去終了時刻
	private static float m_fDisappearNormalBGEndSec;
	// ボス背景出現終了時刻
	private static float m_fAappearBossBGEndSec;

	// 相手Zenmaroid出現開始時刻
	private static float m_fEnemyAppaerStartSec;
	// 相手Zenmaroid出現終了時刻
	private static float m_fEnemyAppaerEndSec;

	// 各Zenmaroidの上記のジャンプFXを表示したかどうかのフラグ
	private static bool[] m_bJumpFXDone;
	// 各Zenmaroidの上記の着地FXを表示したかどうかのフラグ
	private static bool[] m_bLandFXDone;
	// 各Zenmaroidのジャンプ終了効果音を鳴らしたかどうかのフラグ
	private static bool[] m_bJumpEndSEDone;
	// ホバー効果音を鳴らすか
	private static bool m_bHoverSEDone;
	// ボスBGフラグ
	private static bool m_bBossBGDone;
	// 背景切り替えフラグ
	private static bool m_bChangeBG;

	///////////////////////////////////////
	// 初期化
	///////////////////////////////////////
	public static void			Init() {
		////////////////////////////////////////////
		// 地平線初期化
		////////////////////////////////////////////
		oCommon.SetObjectPos(QuestObj.goBGGroundBase, QuestObj.posBGGroundBase.x-1024.0f, QuestObj.posBGGroundBase.y);											// 画面外
		// Even stages put ground piece 0 at x 0 and piece 1 at 1023, and odd stages swap them, so
		// consecutive stages alternate which piece sits on the left (stage 4: piece 0 left; stage
		// 5: piece 1 left).
		if((QuestCommon.m_iStage % 2) == 0) {
			oCommon.SetObjectPos(QuestObj.goBGGround[0], 0.0f, 0.0f);
			oCommon.SetObjectPos(QuestObj.goBGGround[1], 1023.0f, 0.0f);
		}
		else {
			oCommon.SetObjectPos(QuestObj.goBGGround[0], 1023.0f, 0.0f);
			oCommon.SetObjectPos(QuestObj.goBGGround[1], 0.0f, 0.0f);
		}

		////////////////////////////////////////////
		// プレーヤーZenmaroid初期化
		////////////////////////////////////////////
		// プレーヤー生存リスト作成
		m_iPlayerAliveList = QuestCommon.GetAliveList(0, true, QuestCommon.CHECK_ORDER.REGULAR);

		// 敵Zenmaroid非表示（次のステートで表示する）
		oCommon.HideObject(QuestObj.goZenmaroidSide[1]);

		// 各種配列初期化
		m_fPlayerJumpStartSec		= new float[m_iPlayerAliveList.Count];
		m_fPlayerJumpEndSec			= new float[m_iPlayerAliveList.Count];
		m_fPlayerBendForwardEndSec	= new float[m_iPlayerAliveList.Count];
		m_fPlayerBendBackStartSec	= new float[m_iPlayerAliveList.Count];
		m_fPlayerLandStartSec		= new float[m_iPlayerAliveList.Count];
		m_fPlayerLandEndSec			= new float[m_iPlayerAliveList.Count];
		m_bJumpFXDone				= new bool[m_iPlayerAliveList.Count];
		m_bLandFXDone				= new bool[m_iPlayerAliveList.Count];
		m_bJumpEndSEDone			= new bool[m_iPlayerAliveList.Count];

		// 各Zenmaroidのジャンプ・着地情報初期化
		for(int i=0; i < m_iPlayerAliveList.Count; i++) {
			// Jump starts are staggered by position in the alive list, not by robot index. With
			// the timer at T, list entries 0, 1 and 2 jump at T, T+0.1 and T+0.2. Each rises for
			// 0.25 s and stops leaning forward 0.4 s after its own start, which is 0.15 s after it
			// reaches the top.
			m_fPlayerJumpStartSec[i]		= QuestCommon.m_fTimerSec + 0.1f*i;					// 0.1秒ずつずらして飛び降りる
			m_fPlayerJumpEndSec[i]			= m_fPlayerJumpStartSec[i] + 0.25f;					// 0.25秒かけて飛び降りる
			m_fPlayerBendForwardEndSec[i]	= m_fPlayerJumpStartSec[i] + 0.4f;					// 0.15秒かけて前かがみになる
			m_bJumpFXDone[i]				= false;
			m_bLandFXDone[i]				= false;
			m_bJumpEndSEDone[i]				= false;
		}

		////////////////////////////////////////////
		// 地平線・Zenmaroid共通
		////////////////////////////////////////////
		// 個別時刻算出
		m_fScrollStartSec					= m_fPlayerJumpStartSec[0];							// 最初のプレーヤーの飛び降り開始から背景スクロール開始
		// Scroll timing is taken from element 0 of the jump starts, so Init expects the alive list
		// to hold at least one player. With T as the first jump, the ground moves from T to T+1.0,
		// then slows until T+1.5.
		m_fScrollReduceStartSec				= m_fScrollStartSec + 1.0f;							// 1秒かけて加速し...
		m_fScrollEndSec						= m_fScrollReduceStartSec + 0.5f;					// 0.5秒かけて減速（スクロール終了）

		// The enemy slide-in takes the last 0.5 s of the scroll, from T+1.0 to T+1.5, so it
		// finishes exactly when the ground stops.
		m_fEnemyAppaerStartSec				= m_fScrollEndSec - 0.5f;							// スクロール終了開始から0.5秒前に敵Zenmaroid出現
		m_fEnemyAppaerEndSec				= m_fScrollEndSec;

		// プレーヤーZenmaroidの残りの個別時刻算出
		for(int i=0; i < m_iPlayerAliveList.Count; i++) {
			// Landing times count back from the scroll end in reverse list order: entry 0 lands at
			// T+1.5 with the stop and entry 2 at T+1.3, so players that jumped later land earlier.
			// Each descent starts 0.25 s and each backward lean 0.4 s before that player's landing
			// end (entry 2: lean from T+0.9, descent from T+1.05).
			m_fPlayerLandEndSec[i]		= m_fScrollEndSec - 0.1f*i;								// 最初のプレーヤーの着地終了にスクロール終了を合わせらる
			m_fPlayerLandStartSec[i]	= m_fPlayerLandEndSec[i] - 0.25f;						// 0.25秒かけて着地
			m_fPlayerBendBackStartSec[i]= m_fPlayerLandEndSec[i] - 0.4f;						// 着地開始から0.15秒かけて後ろかがみになる
		}

		////////////////////////////////////////////
		// 敵Zenmaroid初期化
		////////////////////////////////////////////
		// 前衛で生存している敵Zenmaroidだけ表示
		for(int i=0; i < 6; i++) {
			// Only enemies whose order is 0 to 2 and that are still alive get their base shown;
			// any other order, including a negative one, hides the slot.
			int iOrder = QuestCommon.GetZenmaroidOrderFromIdx(1, i);
			if(iOrder >= 0 && iOrder < 3 && QuestCommon.IsAlive(1, i)) {
				QuestCommon.ShowZenmaroidBase(1, i, true);
			} else {
				QuestCommon.ShowZenmaroidBase(1, i, false);
			}
		}
		QuestCommon.SetZenmaroidDepth(1);

		////////////////////////////////////////////
		// ボス画面かどうかの判定
		////////////////////////////////////////////
		m_bChangeBG = false;

		// 通常ステージの最終面？
		if(QuestCommon.m_iStage == QuestData.stages.Count-1) {
			// ボスのfaceがある場合ボス画面へ移行
			if(!string.IsNullOrEmpty(QuestData.boss_face)) {														// BOSS画面あり
				// The switch happens only on the final stage with a non-empty boss_face. The
				// normal ground fades for 0.5 s from the scroll end, and the boss background is
				// done 1.0 s after the scroll end (T+2.5 with the times above). m_bBossBGDone is
				// reset only here, and Do reads it only while m_bChangeBG is set.
				m_bChangeBG = true;
				m_bBossBGDone = false;
				m_fDisappearNormalBGStartSec= m_fScrollEndSec;														// 通常背景消し開始
				m_fDisappearNormalBGEndSec	= m_fScrollEndSec + 0.5f;												// 0.5秒かけて通常背景消し
				m_fAappearBossBGEndSec		= m_fScrollEndSec + 1.0f;												// 0.5秒かけてＢＯＳＳ背景出し
			}  
			
			// On the final stage the boss BGM replaces the main BGM even without a boss face, so
			// the Play call below uses it.
			QuestCommon.m_contentMainBGM = QuestCommon.m_contentBossBGM;
		}
		
		// BGMの再生
		ManagerBGM.Play(QuestCommon.m_contentMainBGM);
		
		// 耐久力が残り25％以下？
		float now, max;
		// The pinch voice takes priority over the boss voice. With max 200 and now 50, the quarter
		// line of 50 is met, so only the pinch voice plays, even on the last stage. The boss voice
		// is also skipped during a tutorial.
		QuestCalcCoef.DurabilityNowAndMax(0, 0, out now, out max);
		if(now <= max/4f) {
			// ピンチボイス
			ManagerVoice.Play(DataVoice.content.v17_hpLost);
		}
		// 通常ステージの最終面？
		else if(QuestTutorial.IsAvailable() == false && QuestCommon.m_iStage == QuestData.stages.Count-1) {
			//「ラスボス登場」ボイス
			ManagerVoice.Play(DataVoice.content.v16_startBoss);
		}
		
		// ステータスポジションセット
		QuestCommon.ShowZenmaroidStatusPos(true);
	}

	///////////////////////////////////////
	// ２回目の処理を実行
	///////////////////////////////////////
	public static Q_GAME_STATE_RET     Do2() {
		// Does no work and always asks the state machine to continue.
		return(Q_GAME_STATE_RET.CONTINUE);
	}

	///////////////////////////////////////
	// 今回の処理を実行（メイン・ループ）
	///////////////////////////////////////
	public static Q_GAME_STATE_RET		Do() {
		int		i, a_iIdx;
		float	fPercent, fAngle;
		Q_GAME_STATE_RET	eRet = Q_GAME_STATE_RET.CONTINUE;

		/////////////////////////////////////////////////////////////////////////
		// プレーヤージャンプ
		/////////////////////////////////////////////////////////////////////////
		for(i=0; i < m_iPlayerAliveList.Count; i++) {
			// The loop index i selects the schedule slot, while a_iIdx, the robot index taken from
			// the alive list, selects the object and effects to move.
			a_iIdx = m_iPlayerAliveList[i];
			// Position runs from y 0 up to 50 on a decelerating curve, holds at 50, comes down to
			// 0 on an accelerating curve, then snaps to 0. Branches are tested in order, so where
			// two windows share an endpoint the earlier branch wins.
			if(QuestTimer.IsBetween(m_fPlayerJumpStartSec[i], m_fPlayerJumpEndSec[i])) {
				// ジャンプ中
				fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fPlayerJumpStartSec[i], m_fPlayerJumpEndSec[i], oCommon.ACCEL.REDUCE, 1);
				oCommon.MoveObject(QuestObj.goZenmaroidOverall[0,a_iIdx], fPercent, 0.0f, 0.0f, 0.0f, 50.0f);
				
				// 煙を初めて出すタイミングなら
				if(!m_bJumpFXDone[i]) {
					// The flag makes the moving effect and the jump and hover sounds start once
					// per player, on its first frame inside the jump window, instead of every
					// frame.
					m_bJumpFXDone[i] = true;
					ActivateMovingFX(a_iIdx, true);
					
					// 効果音を再生
					ManagerSFX.Play(DataSFX.content.s09_jumpStart);
					ManagerSFX.Play(DataSFX.content.s08_hover);
				}
			} else if(QuestTimer.IsBetween(m_fPlayerJumpEndSec[i], m_fPlayerLandStartSec[i])) {
				// 着弾〜着地中
				oCommon.SetObjectPos(QuestObj.goZenmaroidOverall[0,a_iIdx], 0.0f, 50.0f);
			} else if(QuestTimer.IsBetween(m_fPlayerLandStartSec[i], m_fPlayerLandEndSec[i])) {
				// 着地中
				fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fPlayerLandStartSec[i], m_fPlayerLandEndSec[i], oCommon.ACCEL.GAIN, 1);
				oCommon.MoveObject(QuestObj.goZenmaroidOverall[0,a_iIdx], fPercent, 0.0f, 50.0f, 0.0f, 0.0f);
			} else if(QuestTimer.IsBetween(m_fPlayerJumpEndSec[i])) {
				// 着地済み
				oCommon.SetObjectPos(QuestObj.goZenmaroidOverall[0,a_iIdx], 0.0f, 0.0f);
			}

			// ２足ロボの体育座りを再現：
			// Zkelの回転を前かがみ→前かがみ継続→後ろかがみに変化させる
			if(QuestTimer.IsBetween(m_fPlayerJumpStartSec[i], m_fPlayerBendForwardEndSec[i])) {
				// 前かがみ中
				fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fPlayerJumpStartSec[i], m_fPlayerBendForwardEndSec[i], oCommon.ACCEL.NONE, 1);
				// The lean goes linearly from 0 to 5 while bending forward, holds at 5, and
				// returns linearly to 0 over the 0.4 s before that player's landing end.
				fAngle = 5.0f*fPercent;
				oCommon.SetObjectRotation(QuestObj.goZenmaroidOverall[0,a_iIdx], 0.0f, 0.0f, fAngle);
			} else if(QuestTimer.IsBetween(m_fPlayerBendForwardEndSec[i], m_fPlayerBendBackStartSec[i])) {
				// 前かがみ継続中
				oCommon.SetObjectRotation(QuestObj.goZenmaroidOverall[0,a_iIdx], 0.0f, 0.0f, 5.0f);
			} else if(QuestTimer.IsBetween(m_fPlayerBendBackStartSec[i], m_fPlayerLandEndSec[i])) {
				// 後ろかがみ中
				fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fPlayerBendBackStartSec[i], m_fPlayerLandEndSec[i], oCommon.ACCEL.NONE, 1);
				fAngle = 5.0f*(1.0f-fPercent);
				oCommon.SetObjectRotation(QuestObj.goZenmaroidOverall[0,a_iIdx], 0.0f, 0.0f, fAngle);
				
				// （再びクローズ変数に入ると前の変数のコピーで代入したものが効かないので、配列にbool型変数を用意した）
				if(m_bJumpEndSEDone[i] == false) {
					// This runs once per player, on its first frame of the backward lean. The stop
					// calls name the sound rather than the player.
					m_bJumpEndSEDone[i] = true;
					
					// 効果音を再生
					ManagerSFX.Stop(DataSFX.content.s09_jumpStart);
					ManagerSFX.Stop(DataSFX.content.s08_hover);
					ManagerSFX.Play(DataSFX.content.s10_jumpEnd);
				}
			} else if(QuestTimer.IsBetween(m_fPlayerLandEndSec[i])) {
				// 着地済み
				oCommon.SetObjectRotation(QuestObj.goZenmaroidOverall[0,a_iIdx], 0.0f, 0.0f, 0.0f);
				
				// 着地したら着地エフェクトを出して移動エフェクトを終了
				if(!m_bLandFXDone[i]) {
					// After its landing end, each player once switches its moving effect off and
					// its ground effect on. The exit check at the end of Do waits for these ground
					// effects.
					m_bLandFXDone[i] = true;
					ActivateMovingFX(a_iIdx, false);
					ActivateGroundFX(a_iIdx, true);
				}
			}
		}
		
		/////////////////////////////////////////////////////////////////////////
		// 地平線スクロール
		/////////////////////////////////////////////////////////////////////////
		if(QuestTimer.IsBetween(m_fScrollStartSec, m_fScrollReduceStartSec)) {
			// 徐々に加速中
			oCommon.MoveObject(QuestObj.goBGGroundBase, (float)QuestCommon.m_fTimerSec, m_fScrollStartSec, m_fScrollReduceStartSec,
								QuestObj.posBGGroundBase.x-1024.0f, QuestObj.posBGGroundBase.y, QuestObj.posBGGroundBase.x-100.0f, QuestObj.posBGGroundBase.y);
		}
		else if(QuestTimer.IsBetween(m_fScrollReduceStartSec, m_fScrollEndSec)) {
			// 徐々に減速中
			fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fScrollReduceStartSec, m_fScrollEndSec, oCommon.ACCEL.REDUCE, 1);
			// The first stretch moves the base from x-1024 to x-100, covering 924 units in 1 s.
			// This stretch covers the remaining 100 units in 0.5 s on a decelerating curve.
			oCommon.MoveObject(QuestObj.goBGGroundBase, fPercent,
								QuestObj.posBGGroundBase.x-100.0f, QuestObj.posBGGroundBase.y, QuestObj.posBGGroundBase.x, QuestObj.posBGGroundBase.y);
		}
		else if(QuestTimer.IsBetween(m_fScrollEndSec)) {
			// 完全停止中
			// ピッタリ停止するように微修正（高負荷の端末で横８ピクセルの白地見え改善）
			oCommon.SetObjectPos(QuestObj.goBGGroundBase, QuestObj.posBGGroundBase.x, QuestObj.posBGGroundBase.y);
			
			// 背景が切り替わらなければ
			// 背景が切り替わるときはアルファ値を下げるので、ここですぐに次に進まないようにしなければならない
			if(!m_bChangeBG) {
				// Without a background change, reaching the scroll end is enough to request NEXT.
				// With a change, NEXT waits for the boss background below, because the ground
				// pieces are still fading.
				eRet = Q_GAME_STATE_RET.NEXT;
			}
		}

		/////////////////////////////////////////////////////////////////////////
		// ボス画面へ
		/////////////////////////////////////////////////////////////////////////
		if(m_bChangeBG)
		{
			if(QuestTimer.IsBetween(m_fDisappearNormalBGStartSec, m_fDisappearNormalBGEndSec))
			{
				// 通常背景消去中
				fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fDisappearNormalBGStartSec, m_fDisappearNormalBGEndSec, oCommon.ACCEL.NONE, 1);
				// Both ground pieces fade alpha linearly from 1 to 0 over the 0.5 s window;
				// halfway through, alpha is 0.5.
				oCommon.SetUITextureColor(QuestObj.goBGGround[0], 1.0f, 1.0f, 1.0f, 1.0f-fPercent);
				oCommon.SetUITextureColor(QuestObj.goBGGround[1], 1.0f, 1.0f, 1.0f, 1.0f-fPercent);
				QuestObj.goBGSky.SetActive(false);
			} 
			else if(QuestTimer.IsBetween(m_fDisappearNormalBGEndSec, m_fAappearBossBGEndSec)) 
			{
				// ボス背景出現中
				QuestObj.goBGGround[0].SetActive(false);
				// After the fade, the ground pieces stay inactive. The boss background object and
				// QuestCommon.m_bBossBG are set only on the first frame of this window.
				QuestObj.goBGGround[1].SetActive(false);
				QuestObj.goBGSky.SetActive(false);

				// ボス背景初回のみ
				if(m_bBossBGDone == false) 
				{
					m_bBossBGDone = true;
					QuestFX.goBossBG[1].SetActive(true);
					QuestCommon.m_bBossBG = true;
				}
				
				fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fDisappearNormalBGEndSec, m_fAappearBossBGEndSec, oCommon.ACCEL.NONE, 1);
			} 
			else if(QuestTimer.IsBetween(m_fAappearBossBGEndSec)) 
			{
				// ボス背景出現済み
				eRet = Q_GAME_STATE_RET.NEXT;
			}
		}
		
		/////////////////////////////////////////////////////////////////////////
		// 敵Zenmaroid表示
		/////////////////////////////////////////////////////////////////////////
		if(QuestTimer.IsBetween(m_fEnemyAppaerStartSec, m_fEnemyAppaerEndSec)) {
			// 徐々に出現中
			oCommon.MoveObject(QuestObj.goZenmaroidSide[1], (float)QuestCommon.m_fTimerSec, m_fEnemyAppaerStartSec, m_fEnemyAppaerEndSec,
								QuestObj.posZenmaroidSide[1].x-480.0f, QuestObj.posZenmaroidSide[1].y, QuestObj.posZenmaroidSide[1].x, QuestObj.posZenmaroidSide[1].y);

			// 同時にステータスも出して良い位置にセットしておく
			for(i=0; i < 6; i++) {
				// All six enemy status positions are refreshed every frame during the slide and
				// after it, keeping them in step with the moving side object.
				QuestCommon.SetZenmaroidStatusPos(1, i);
			}
		}
		else if(QuestTimer.IsBetween(m_fEnemyAppaerEndSec)) {
			// 完全表示時の位置にセットしておく
			oCommon.SetObjectPos(QuestObj.goZenmaroidSide[1],
								QuestObj.posZenmaroidSide[1].x, QuestObj.posZenmaroidSide[1].y);

			// 同時にステータスも出して良い位置にセットしておく
			for(i=0; i < 6; i++) {
				QuestCommon.SetZenmaroidStatusPos(1, i);
			}
		}

		// STATEを抜ける準備ができたら
		if(eRet == Q_GAME_STATE_RET.NEXT) {
			// 着地FXの再生が終わってなかったらSTATEを抜けない
			for(i=0; i < m_iPlayerAliveList.Count; i++) {
				a_iIdx = m_iPlayerAliveList[i];
				// A still-playing ground effect on any alive player holds back the exit. Finished
				// effects before it are deactivated; the loop stops at the first one still playing
				// and leaves the rest for a later frame.
				if(QuestFX.IsPlaying(QuestFX.goMarchGround[a_iIdx])) {
					eRet = Q_GAME_STATE_RET.CONTINUE;
					break;
				} else {
					// プレーヤーがまだ着地中のときはアクティブにしているので、再生が終わったらアクティブをオフにしておく
					QuestFX.goMarchGround[a_iIdx].SetActive(false);
				}
			}
		}
		
		return eRet;
	}

	//
	// 対象Zenmaroidの移動FXのON/OFF
	//
	public static void ActivateMovingFX(int iZenmaroidIdx, bool bActive) {
		if(bActive) {
			// オーダーによって前後関係を変える。でないと、移動中は前のオーダーのZenmaroidが前に行って背景の下に消えてしまう。
			int a_iOrder = QuestCommon.GetZenmaroidOrderFromIdx(0, iZenmaroidIdx);
			UIUnityRenderer		pRenderer;
			pRenderer			= QuestFX.goMarchMoving[iZenmaroidIdx].GetComponent<UIUnityRenderer>();
			// Depth is 9 + (5 - order) * 10, so order 0 gets 59, order 1 gets 49 and order 2 gets
			// 39; robots earlier in the order get a higher depth.
			pRenderer.depth 	= 9+(5-a_iOrder)*10; 
			
			QuestFX.Activate(QuestFX.goMarchMoving[iZenmaroidIdx], true);
		} else {
			QuestFX.Activate(QuestFX.goMarchMoving[iZenmaroidIdx], false);
		}
	}

	//
	// 対象Zenmaroidの着地FXのON/OFF
	//
	public static void ActivateGroundFX(int iZenmaroidIdx, bool bActive) {
		if(bActive) {
			// オーダーによって前後関係を変える。でないと、移動中は前のオーダーのZenmaroidが前に行って背景の下に消えてしまう。
			int a_iOrder = QuestCommon.GetZenmaroidOrderFromIdx(0, iZenmaroidIdx);
			UIUnityRenderer		pRenderer;
			pRenderer 			= QuestFX.goMarchGround[iZenmaroidIdx].GetComponent<UIUnityRenderer>();
			// Uses the same depth rule as the moving effect, applied before the ground effect is
			// activated.
			pRenderer.depth 	= 9+(5-a_iOrder)*10; 
			
			QuestFX.Activate(QuestFX.goMarchGround[iZenmaroidIdx], true);
		} else {
			QuestFX.Activate(QuestFX.goMarchGround[iZenmaroidIdx], false);
		}
	}
}
