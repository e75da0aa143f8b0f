/*
 * Drives a whole quest as one state machine that advances frame by frame. Start prepares the
 * shared managers and resets QuestCommon. Each Update then moves QuestCommon.m_eQuestState through
 * the march-begin server call, stage start, boss scenes, player and enemy attack sides, limit
 * break, repair, stage end, and the win, lose, continue or give-up exits. Most phases are a pair
 * of states: an _INIT state calls a helper's Init, and the next state calls its Do every frame
 * until a result moves it on. Quest progress lives in static QuestCommon fields, so this class
 * keeps only the m_bLoop flag, which ChangeGameState sets so a transition can run the next state
 * in the same frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Update is the only method here that reads m_eQuestState and chooses what runs. Init stores this
/// instance in QuestCommon.m_cQuestMain so that static quest code can reach it.
/// </summary>
public class QuestMain : MonoBehaviour
{
    // private member 
    private bool m_bLoop;

	// ライフサイクルメソッド //////////////////////////////////////////////////

	// Constructor
	public QuestMain() 
	{
	}

	// Updateの前に1回呼ばれるメソッド
	void Start() 
	{
		// The manager core and HUD start first. Init then resets QuestCommon and sets the state to
		// INIT, so the first Update begins from a fresh quest. Sounds load and the loading effect
		// is activated only after that reset.
		_ManagerCore.Start( true );
		HUD_Quest_Core.Start();
        Init();
        QuestCommon.LoadSounds();
        QuestFX.Activate(QuestFX.goLoading, true);
	}

	// Updateメソッド フレーム毎によばれるメソッド
	void Update () 
	{
        // An exception from any handler is caught below, and the frame ends with m_eQuestState
        // holding whatever was last set. That state is run again next frame instead of the
        // component stopping.
        try
        {
            // ポーズ中は処理をしない。
            if ( QuestCommon.m_bPause || QuestDebug.pause)
            {
                // While paused, nothing below runs: m_fDeltaTime and m_fTimerSec keep their
                // values, blinking and the limit break gauge decrease stop, and the state machine
                // does not advance.
                return;
            }

            QuestCommon.m_fDeltaTime = Time.deltaTime;                  // 今回のフレームの処理にかかった時間をスタティックに保持しておく.
            // m_fTimerSec sums only unpaused frame times, starting from the 0 that Init sets. At
            // 60 frames per second about 0.0167 is added each frame.
            QuestCommon.m_fTimerSec += QuestCommon.m_fDeltaTime;
            QuestShowBlink.Do();        // 点滅は常に動かす
            if (QuestCommon.m_eLBState == QuestCommon.LB_STATE.now)        // リミットブレイクゲージ減少は常に動かす
            {
                QuestShowReduceLBGauge.Do();
            }

            // Each frame handles at least one state, and a chain of transitions made with bLoop
            // true finishes within the same frame. For example, on the first frame INIT moves to
            // COMM_MARCH_BEGIN_INIT with true. That state then calls QuestComm.Init and moves to
            // COMM_MARCH_BEGIN with false, so the frame ends there.
            m_bLoop = true;
            while (m_bLoop)
            {
                // Cleared before each pass so that only an explicit looping transition keeps the
                // loop going.
                m_bLoop = false;

                switch (QuestCommon.m_eQuestState)
                {
                    // INIT is the state Init sets. It only forwards to the march-begin request
                    // within the same frame.
                    case Q_GAME_STATE.INIT:
                        ChangeGameState(Q_GAME_STATE.COMM_MARCH_BEGIN_INIT,true);
                        break;

                    case Q_GAME_STATE.COMM_MARCH_BEGIN_INIT:
                        // Prepares the march-begin server request. The next state polls its
                        // result, starting from the next frame.
                        QuestComm.Init(QuestComm.TYPE.MARCH_BEGIN);
                        ChangeGameState(Q_GAME_STATE.COMM_MARCH_BEGIN);
                        break;

                    case Q_GAME_STATE.COMM_MARCH_BEGIN:
                        // eRet is declared in this case section but is in scope for the whole
                        // switch block, and every later case assigns it before reading it, so the
                        // later cases depend on this declaration. Any result from QuestComm.Do
                        // other than NEXT or COMM_ERROR leaves the state unchanged and polls again
                        // next frame.
                        Q_GAME_STATE_RET eRet = QuestComm.Do();
                        switch (eRet)
                        {
                            case Q_GAME_STATE_RET.NEXT:
                                ChangeGameState(Q_GAME_STATE.QUEST_START_INIT);
                                break;
                            case Q_GAME_STATE_RET.COMM_ERROR:
                                // On failure QuestObj.Init2_Main runs before the error state is
                                // entered, and the request is not retried from here.
                                QuestObj.Init2_Main();
                                ChangeGameState(Q_GAME_STATE.COMM_MARCH_BEGIN_ERROR);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.COMM_MARCH_BEGIN_ERROR:
                        // No transition follows from this state; it keeps calling QuestComm.Error
                        // each frame.
                        eRet = QuestComm.Error();
                        break;
                        
                    case Q_GAME_STATE.QUEST_START_INIT:
                        // The quest-start pair plays once per quest. Later stages re-enter at
                        // STAGE_START_INIT instead.
                        QuestStart.Init();
                        ChangeGameState(Q_GAME_STATE.QUEST_START,true);
                        break;

                    case Q_GAME_STATE.QUEST_START:
                        // This is the common Do pattern: the state stays put, and Do is called
                        // again each frame until it returns NEXT.
                        eRet = QuestStart.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.MARCH_APPEAR_INIT);
                        }
                        break;

                    case Q_GAME_STATE.MARCH_APPEAR_INIT:
                        QuestMarchAppear.Init();
                        ChangeGameState(Q_GAME_STATE.MARCH_APPEAR);
                        break;

                    case Q_GAME_STATE.MARCH_APPEAR:
                        eRet = QuestMarchAppear.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.STAGE_START_INIT);
                        }
                        break;

                    // Reached from MARCH_APPEAR for the first stage, and from STAGE_END_INIT or
                    // STAGE_END for each later stage. Everything from here to the first turn
                    // therefore repeats per stage, including the boss scenes, tutorial check and
                    // march.
                    case Q_GAME_STATE.STAGE_START_INIT:
Debug.Log("STAGE_START_INIT");
                        QuestStageStart.Init();
                        ChangeGameState(Q_GAME_STATE.STAGE_START,true);
                        break;

                    case Q_GAME_STATE.STAGE_START:
                        eRet = QuestStageStart.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.BOSS_WARNING_INIT);
                        }
                        break;

                    case Q_GAME_STATE.BOSS_WARNING_INIT:
                        // This optional-scene pattern is shared by the boss warning, talk and
                        // cut-in, the tutorial checks and the team feature. Init returns CONTINUE
                        // when its scene is to play, and any other value skips straight to the
                        // next phase without calling Do.
                        eRet = QuestBossWarning.Init();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.CONTINUE:
                                ChangeGameState(Q_GAME_STATE.BOSS_WARNING,true);
                                break;

                            default:
                                ChangeGameState(Q_GAME_STATE.BOSS_TALK_INIT);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.BOSS_WARNING:
                        eRet = QuestBossWarning.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.BOSS_TALK_INIT);
                        }
                        break;

                    case Q_GAME_STATE.BOSS_TALK_INIT:
                        eRet = QuestBossTalk.Init();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.CONTINUE:
                                ChangeGameState(Q_GAME_STATE.BOSS_TALK,true);
                                break;

                            default:
                                ChangeGameState(Q_GAME_STATE.BOSS_CUTIN_INIT);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.BOSS_TALK:
                        eRet = QuestBossTalk.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.BOSS_CUTIN_INIT);
                        }
                        break;

                    case Q_GAME_STATE.BOSS_CUTIN_INIT:
                        eRet = QuestBossCutin.Init();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.CONTINUE:
                                ChangeGameState(Q_GAME_STATE.BOSS_CUTIN,true);
                                break;

                            default:
                                ChangeGameState(Q_GAME_STATE.TUTORIAL_BEFORE_MARCH_INIT);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.BOSS_CUTIN:
                        eRet = QuestBossCutin.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.TUTORIAL_BEFORE_MARCH_INIT);
                        }
                        break;

                    case Q_GAME_STATE.TUTORIAL_BEFORE_MARCH_INIT:
                        // Every tutorial point in this machine calls the same parameterless
                        // QuestTutorial.Init and Do. The quest state only decides where control
                        // goes once the tutorial finishes or is skipped.
                        eRet = QuestTutorial.Init();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.CONTINUE:
                                ChangeGameState(Q_GAME_STATE.TUTORIAL_BEFORE_MARCH,true);
                                break;

                            default:
                                ChangeGameState(Q_GAME_STATE.MARCH_INIT);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.TUTORIAL_BEFORE_MARCH:
                        eRet = QuestTutorial.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.MARCH_INIT);
                        }
                        break;

                    case Q_GAME_STATE.MARCH_INIT:
                        // MARCH_INIT moves on without looping, so the march's Do first runs in the
                        // next frame.
                        QuestMarch.Init();
                        ChangeGameState(Q_GAME_STATE.MARCH);
                        break;

                    case Q_GAME_STATE.MARCH:
                        eRet = QuestMarch.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.TURN_START_INIT);
                        }
                        break;

                    case Q_GAME_STATE.TURN_START_INIT:
                        // TURN_START_INIT heads the per-turn loop and TURN_END_INIT returns here.
                        // The team feature check and the first-attacker tutorial check below
                        // therefore run again every turn.
                        QuestTurnStart.Init();
                        ChangeGameState(Q_GAME_STATE.TURN_START,true);
                        break;

                    case Q_GAME_STATE.TURN_START:
                        eRet = QuestTurnStart.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.ACTIVATE_TEAM_FEATURE_INIT);
                        }
                        break;

                    case Q_GAME_STATE.ACTIVATE_TEAM_FEATURE_INIT:
                        // Any result from QuestShowTeaming.Init other than CONTINUE skips the
                        // feature and goes to the first-attacker tutorial check.
                        eRet = QuestShowTeaming.Init();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.CONTINUE:
                                ChangeGameState(Q_GAME_STATE.ACTIVATE_TEAM_FEATURE,true);
                                break;

                            default:
                                ChangeGameState(Q_GAME_STATE.TUTORIAL_BEFORE_FIRST_ATTACKER_INIT);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.ACTIVATE_TEAM_FEATURE:
                        eRet = QuestShowTeaming.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            // Both objects are looked up by full hierarchy path under "UI Root
                            // (2D)". If any segment is missing, Find yields null and the following
                            // member access throws. The catch block then logs it, and this state
                            // repeats next frame, calling QuestShowTeaming.Do again.
                            GameObject goArmSkill = GameObject.Find("UI Root (2D)").transform.Find("HUD_Horizontal/AnchorCenter/HUD_Center/Anchor/PanelUI/iconNormalAttack").gameObject;
                            GameObject goTeamingName = GameObject.Find("UI Root (2D)").transform.Find("HUD_Horizontal/AnchorCenter/HUD_Center/Anchor/PanelUI/iconNormalAttack/teamingName").gameObject;
                            // These are local positions. The team name's object is a child of
                            // iconNormalAttack, so its (320,0,0) is measured from the moved icon
                            // and travels with it.
                            goArmSkill.transform.localPosition = new Vector3(-328,167,0);       // ARMスキルを左に移動。
                            goTeamingName.transform.localPosition = new Vector3(320,0,0);       // チーム名を右に移動。

                            ChangeGameState(Q_GAME_STATE.TUTORIAL_BEFORE_FIRST_ATTACKER_INIT);
                        }
                        break;

                    case Q_GAME_STATE.TUTORIAL_BEFORE_FIRST_ATTACKER_INIT:
                        eRet = QuestTutorial.Init();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.CONTINUE:
                                ChangeGameState(Q_GAME_STATE.TUTORIAL_BEFORE_FIRST_ATTACKER,true);
                                break;

                            default:
                                ChangeGameState(Q_GAME_STATE.FIRST_ATTACKER_INIT);
                                break;
                        }
                        break;
                    
                    case Q_GAME_STATE.TUTORIAL_BEFORE_FIRST_ATTACKER:
                        eRet = QuestTutorial.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.FIRST_ATTACKER_INIT);
                        }
                        break;

                    case Q_GAME_STATE.FIRST_ATTACKER_INIT:
                        // m_iFirstAttackSide 0 gives the player the first side. Every other value,
                        // not only 1, gives it to the enemy. Both branches loop, so the chosen
                        // side's init runs in this frame.
                        int iFirstAttackSide = QuestCommon.m_iFirstAttackSide;
                        switch ( iFirstAttackSide )
                        {
                            case 0:
                                ChangeGameState(Q_GAME_STATE.PLAYER_INIT,true);
                                break;

                            default:
                                ChangeGameState(Q_GAME_STATE.ENEMY_INIT,true);
                                break;
                        }
                        break;

                    // プレイヤー攻撃
                    case Q_GAME_STATE.PLAYER_INIT:
                        // m_iAttackSide is 0 on the player side and 1 after ENEMY_INIT, and
                        // QuestRemoveCondition.Init is given the same side number.
                        QuestCommon.m_iAttackSide = 0;
                        ChangeGameState(Q_GAME_STATE.REMOVE_PLAYER_CONDITION_INIT,true);
                        break;

                    case Q_GAME_STATE.REMOVE_PLAYER_CONDITION_INIT:
Debug.Log("REMOVE_PLAYER_CONDITION_INIT");
                        // CONTINUE runs the removal's Do. Any other value goes straight to arm
                        // selection without a loop, so selection starts next frame.
                        eRet = QuestRemoveCondition.Init(0);
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.CONTINUE:
                                ChangeGameState(Q_GAME_STATE.REMOVE_PLAYER_CONDITION,true);
                                break;

                            default:
                                ChangeGameState(Q_GAME_STATE.SELECT_ARM_PLAYER_INIT);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.REMOVE_PLAYER_CONDITION:
Debug.Log("REMOVE_PLAYER_CONDITION");
                        eRet = QuestRemoveCondition.Do();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.NEXT:
                                ChangeGameState(Q_GAME_STATE.SELECT_ARM_PLAYER_INIT);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.SELECT_ARM_PLAYER_INIT:
                        QuestSelectArm.InitPlayer();
                        ChangeGameState(Q_GAME_STATE.SELECT_ARM_PLAYER,true);
                        break;

                    case Q_GAME_STATE.SELECT_ARM_PLAYER:
                        // Four outcomes are handled here, and any other result keeps polling. WIN
                        // skips the battle display and goes directly to the after-battle tutorial
                        // check. LOSE goes to the lose effect. TUTORIAL_END leaves the quest with
                        // afterTutorial as the next scene.
                        eRet = QuestSelectArm.Do();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.NEXT:
                                // If the limit break button was pressed by the time selection
                                // ends, control routes through the cut-in. The cut-in starts the
                                // limit break and then opens a second selection.
                                if ( QuestCommon.m_eLBState == QuestCommon.LB_STATE.btn_pressed )
                                {
                                    ChangeGameState( Q_GAME_STATE.SHOW_LIMITBREAK_CUTIN_INIT);      // リミットブレイクゲージMAXで発動ボタンをタップ済みでARM選択完了
                                }
                                else
                                {
                                    ChangeGameState( Q_GAME_STATE.SHOW_BATTLE_PLAYER_INIT);
                                }
                                break;

                            case Q_GAME_STATE_RET.WIN:
                                ChangeGameState( Q_GAME_STATE.TUTORIAL_AFTER_SHOW_BATTLE_PLAYER_INIT);
                                break;

                            case Q_GAME_STATE_RET.LOSE:
                                ChangeGameState( Q_GAME_STATE.SHOW_LOSE_EFFECT_INIT);
                                break;
                            case Q_GAME_STATE_RET.TUTORIAL_END:
                                QuestBackToMain.m_eNextScene = QuestBackToMain.NEXT_SCENE.afterTutorial;
                                ChangeGameState(Q_GAME_STATE.BACK_TO_MAIN_INIT,true);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.SHOW_BATTLE_PLAYER_INIT:
                        // Both the normal and the limit break selections arrive here, and both
                        // return through SHOW_BATTLE_PLAYER_END.
                        QuestShowBattle.Init();
                        ChangeGameState(Q_GAME_STATE.SHOW_BATTLE_PLAYER,true);
                        break;

                    case Q_GAME_STATE.SHOW_BATTLE_PLAYER:
                        // LOSE here leaves m_eLoseBecause untouched, so after a continue,
                        // CONTINUE_END routes on the cause it already holds.
                        eRet = QuestShowBattle.Do();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.LOSE:
                                ChangeGameState(Q_GAME_STATE.SHOW_LOSE_EFFECT_INIT);
                                break;

                            case Q_GAME_STATE_RET.NEXT:
                                ChangeGameState(Q_GAME_STATE.TUTORIAL_AFTER_SHOW_BATTLE_PLAYER_INIT);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.TUTORIAL_AFTER_SHOW_BATTLE_PLAYER_INIT:
                        // Unlike the other tutorial checks, TUTORIAL_END from this Init or its Do
                        // ends the quest and returns to the main scene with afterTutorial.
                        eRet = QuestTutorial.Init();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.CONTINUE:
                                ChangeGameState(Q_GAME_STATE.TUTORIAL_AFTER_SHOW_BATTLE_PLAYER,true);
                                break;
                            case Q_GAME_STATE_RET.TUTORIAL_END:
                                QuestBackToMain.m_eNextScene = QuestBackToMain.NEXT_SCENE.afterTutorial;
                                ChangeGameState(Q_GAME_STATE.BACK_TO_MAIN_INIT,true);
                                break;
                            default:
                                ChangeGameState(Q_GAME_STATE.SHOW_BATTLE_PLAYER_END);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.TUTORIAL_AFTER_SHOW_BATTLE_PLAYER:
                        eRet = QuestTutorial.Do();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.TUTORIAL_END:
                                QuestBackToMain.m_eNextScene = QuestBackToMain.NEXT_SCENE.afterTutorial;
                                ChangeGameState(Q_GAME_STATE.BACK_TO_MAIN_INIT,true);
                                break;
                            case Q_GAME_STATE_RET.NEXT:
                                ChangeGameState(Q_GAME_STATE.SHOW_BATTLE_PLAYER_END);   // QuestTutorialが完全に終了してから動き出す。
                                break;
                        }
                        break;

                    case Q_GAME_STATE.SHOW_BATTLE_PLAYER_END:
                        // REPAIR_INIT is set first as the default, and the checks below may
                        // overwrite it. Comparing m_eQuestState with REPAIR_INIT afterwards shows
                        // whether the limit-break-end branch has already chosen another state.
                        // None of these transitions loop, so whichever state is set last runs next
                        // frame.
                        ChangeGameState(Q_GAME_STATE.REPAIR_INIT);
                        // When the limit break is running and IsLimitBreakEnd reports it over, it
                        // is ended here. The gauge then rises for leader and supporter, and that
                        // sequence returns to this state afterwards.
                        if ( QuestCommon.m_eLBState == QuestCommon.LB_STATE.now
                            && QuestBattleCommon.IsLimitBreakEnd() )
                        {
                            QuestBattleCommon.EndLimitBreak();
                            ChangeGameState(Q_GAME_STATE.RAISE_LBGAUGE_BY_LEADER_INIT);
                        }
                        if ( QuestCommon.m_eQuestState == Q_GAME_STATE.REPAIR_INIT )	// 上記処理でチェンジしている場合はすぐには入らずに1frame後に判定される。画像表示用の時間差。
                        { 
                            // Example: with the limit break running, not yet over, and two regular
                            // enemies alive, the state becomes SELECT_LIMITBREAK_ARM_INIT for
                            // another limit break selection. With no regular enemy alive and
                            // m_iLaunchLevelNow at 0, REPAIR_INIT stands and the player side moves
                            // to repair.
                            if ( QuestCommon.GetAliveCount( QuestCommon.ENEMY, QuestCommon.ALIVE,QuestCommon.CHECK_ORDER.REGULAR ) > 0
                                || QuestCommon.m_iLaunchLevelNow > 0 )		// 敵が一体でも居たらか、発射レベルが0より大きければ
                            {
                                if ( QuestCommon.m_eLBState == QuestCommon.LB_STATE.now )
                                {   
                                    // リミットブレイク中
                                    if ( ! QuestBattleCommon.IsLimitBreakEnd() )
                                    {
                                        ChangeGameState(Q_GAME_STATE.SELECT_LIMITBREAK_ARM_INIT);
                                    }
                                }
                                else
                                if ( QuestCommon.m_bLaunchedThisAttackTurn )		// 発射したよフラグを持っていたら。
                                {
                                    ChangeGameState(Q_GAME_STATE.SELECT_ARM_PLAYER_INIT);
                                }
                            }
                        }
                        break;

                    case Q_GAME_STATE.SHOW_LIMITBREAK_CUTIN_INIT:
                        // The super limit break lot is drawn once per cut-in, stored in
                        // QuestCommon.m_bSuperLimitBreak, and passed to the cut-in, so the stored
                        // value and the cut-in use the same result.
                        QuestCommon.m_bSuperLimitBreak = QuestBattleCommon.LotSuperLimitBreak();
                        QuestShowCutin_LB.Init( QuestCommon.m_bSuperLimitBreak );
                        ChangeGameState(Q_GAME_STATE.SHOW_LIMITBREAK_CUTIN,true);
                        break;
                        
                    case Q_GAME_STATE.SHOW_LIMITBREAK_CUTIN:	
                        eRet = QuestShowCutin_LB.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            // StartLimitBreak runs only once the cut-in has finished, just before
                            // the first limit break arm selection.
                            QuestBattleCommon.StartLimitBreak();
                            ChangeGameState(Q_GAME_STATE.SELECT_LIMITBREAK_ARM_INIT,true);
                        }
                        break;

                    case Q_GAME_STATE.SELECT_LIMITBREAK_ARM_INIT:
                        // Uses the same InitPlayer as the normal selection. Only the follow-up
                        // differs: NEXT from Do goes straight to the battle without the button
                        // check, and any other result keeps polling.
                        QuestSelectArm.InitPlayer();
                        ChangeGameState(Q_GAME_STATE.SELECT_LIMITBREAK_ARM,true);
                        break;
                        
                    case Q_GAME_STATE.SELECT_LIMITBREAK_ARM:
                        eRet = QuestSelectArm.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.SHOW_BATTLE_PLAYER_INIT);
                        }
                        break;
                        
                    case Q_GAME_STATE.RAISE_LBGAUGE_BY_LEADER_INIT:
                        // The leader step calls Init_LeaderSkill_RaiseLBGauge with 0, and the
                        // supporter step calls it with 6. CONTINUE plays the raise through Do, and
                        // NEXT skips to the supporter step. Any other result leaves the state as
                        // is, so Init is called again next frame.
                        eRet = QuestRaiseLBGauge.Init_LeaderSkill_RaiseLBGauge(0);
						                                              
						switch ( eRet )
						{
							case Q_GAME_STATE_RET.CONTINUE:
							    ChangeGameState(Q_GAME_STATE.RAISE_LBGAUGE_BY_LEADER,true);
							    break;
							
							case Q_GAME_STATE_RET.NEXT:
							    ChangeGameState(Q_GAME_STATE.RAISE_LBGAUGE_BY_SUPPORTER_INIT,true);
							    break;
						}
                        break;
                        
                    case Q_GAME_STATE.RAISE_LBGAUGE_BY_LEADER:		// リミットブレイクゲージ増加(艦長条件)
                        eRet = QuestRaiseLBGauge.Do();
						if ( eRet == Q_GAME_STATE_RET.NEXT )
						{
							ChangeGameState(Q_GAME_STATE.RAISE_LBGAUGE_BY_SUPPORTER_INIT,true);
						}
                        break;                        
                        
                    case Q_GAME_STATE.RAISE_LBGAUGE_BY_SUPPORTER_INIT:
                        // Every route out of the supporter step returns to SHOW_BATTLE_PLAYER_END
                        // with a loop, so the end-of-attack checks run again in the same frame.
                        eRet = QuestRaiseLBGauge.Init_LeaderSkill_RaiseLBGauge(6);
						
						switch ( eRet )
						{
							case Q_GAME_STATE_RET.CONTINUE:
							    ChangeGameState(Q_GAME_STATE.RAISE_LBGAUGE_BY_SUPPORTER,true);
							    break;
							
							case Q_GAME_STATE_RET.NEXT:
							    ChangeGameState(Q_GAME_STATE.SHOW_BATTLE_PLAYER_END,true);
							    break;
						}
                        break;
                        
                    case Q_GAME_STATE.RAISE_LBGAUGE_BY_SUPPORTER:		// リミットブレイクゲージ増加(副官)
                        eRet = QuestRaiseLBGauge.Do();
						if ( eRet == Q_GAME_STATE_RET.NEXT )
						{
							ChangeGameState(Q_GAME_STATE.SHOW_BATTLE_PLAYER_END,true);
						}
                        break;
                        
                    case Q_GAME_STATE.REPAIR_INIT:
                        // Repair is requested with REPAIR_BY.air_assault and 0. CONTINUE plays it,
                        // and any other value goes to REPAIR_END in the same frame.
                        eRet = QuestRepair.Init( QuestRepair.REPAIR_BY.air_assault, 0 );
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.CONTINUE:
                                ChangeGameState(Q_GAME_STATE.REPAIR,true);
                                break;
                            default:
                                ChangeGameState(Q_GAME_STATE.REPAIR_END,true);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.REPAIR:
                        eRet = QuestRepair.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.REPAIR_END);
                        }
                        break;

                    case Q_GAME_STATE.REPAIR_END:
                        // This closes the player side. If no enemy is alive in CHECK_ORDER.ALL,
                        // stage end follows. Otherwise, if the player attacked first, the enemy
                        // takes its side. If the enemy attacked first, both sides are done and the
                        // turn ends through SWITCH_REGULAR_INIT. SHOW_BATTLE_PLAYER_END counted
                        // with REGULAR instead.
                        if ( QuestCommon.GetAliveList( QuestCommon.ENEMY, QuestCommon.ALIVE, QuestCommon.CHECK_ORDER.ALL ).Count == 0 )
                        {
                            ChangeGameState(Q_GAME_STATE.STAGE_END_INIT);
                        }
                        else
                        if ( QuestCommon.m_iFirstAttackSide == 0 )
                        {
                            ChangeGameState(Q_GAME_STATE.ENEMY_INIT);
                        }
                        else
                        {
                            ChangeGameState(Q_GAME_STATE.SWITCH_REGULAR_INIT);
                        }
                        break;

                    // 敵攻撃
                    case Q_GAME_STATE.ENEMY_INIT:
                        // Mirror of PLAYER_INIT for side 1. The enemy side runs condition removal,
                        // then its arm skill, then its normal attack.
                        QuestCommon.m_iAttackSide = 1;
                        ChangeGameState(Q_GAME_STATE.REMOVE_ENEMY_CONDITION_INIT,true);
                        break;

                    case Q_GAME_STATE.REMOVE_ENEMY_CONDITION_INIT:
Debug.Log("REMOVE_ENEMY_CONDITION_INIT");
                        eRet = QuestRemoveCondition.Init(1);
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.CONTINUE:
                                ChangeGameState(Q_GAME_STATE.REMOVE_ENEMY_CONDITION,true);
                                break;

                            default:
                                ChangeGameState(Q_GAME_STATE.ARM_SKILL_ENEMY_INIT);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.REMOVE_ENEMY_CONDITION:
Debug.Log("REMOVE_ENEMY_CONDITION");
                        eRet = QuestRemoveCondition.Do();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.NEXT:
                                ChangeGameState(Q_GAME_STATE.ARM_SKILL_ENEMY_INIT);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.ARM_SKILL_ENEMY_INIT:
                        // Uses if/else, so any result other than CONTINUE skips the arm skill. The
                        // transition does not loop, so the chosen state runs next frame.
                        eRet = QuestShowArmSkill.InitEnemy();
                        if ( eRet == Q_GAME_STATE_RET.CONTINUE )
                        {
                            ChangeGameState(Q_GAME_STATE.ARM_SKILL_ENEMY);
                        }
                        else
                        {
                            ChangeGameState(Q_GAME_STATE.SELECT_ARM_ENEMY_INIT);
                        }
                        break;

                    case Q_GAME_STATE.ARM_SKILL_ENEMY:
                        eRet = QuestShowArmSkill.Do();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.NEXT:
                                ChangeGameState(Q_GAME_STATE.SELECT_ARM_ENEMY_INIT);
                                break;

                            // If WIN leaves no enemy alive, stage end follows. Otherwise control
                            // goes straight to SWITCH_REGULAR_INIT and the turn end, whichever
                            // side attacked first. That skips this turn's enemy normal attack and,
                            // when the enemy attacked first, the player's side as well.
                            case Q_GAME_STATE_RET.WIN:
                                if ( QuestCommon.GetAliveCount( QuestCommon.ENEMY, QuestCommon.ALIVE, QuestCommon.CHECK_ORDER.ALL ) == 0 )
                                {
                                    ChangeGameState(Q_GAME_STATE.STAGE_END_INIT);
                                }
                                else
                                {
                                    ChangeGameState(Q_GAME_STATE.SWITCH_REGULAR_INIT);
                                }
                                break;

                            case Q_GAME_STATE_RET.LOSE:
                                // Recording the cause lets CONTINUE_END resume at
                                // SHOW_BATTLE_ENEMY_END after a continue.
                                QuestCommon.m_eLoseBecause = QuestCommon.LOSE_BECAUSE.enemyArmSkill;
                                ChangeGameState( Q_GAME_STATE.SHOW_LOSE_EFFECT_INIT);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.SELECT_ARM_ENEMY_INIT:
                        // The enemy side has no selection state to poll: InitEnemy runs here, and
                        // the battle display is prepared next frame.
                        QuestSelectArm.InitEnemy();
                        ChangeGameState(Q_GAME_STATE.SHOW_BATTLE_ENEMY_INIT);
                        break;

                    case Q_GAME_STATE.SHOW_BATTLE_ENEMY_INIT:
                        QuestShowBattle.Init();
                        ChangeGameState(Q_GAME_STATE.SHOW_BATTLE_ENEMY,true);
                        break;

                    case Q_GAME_STATE.SHOW_BATTLE_ENEMY:
                        eRet = QuestShowBattle.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            // IsAlive(0,0) returning false is the loss check on the enemy side.
                            // The cause is recorded here, and SHOW_BATTLE_ENEMY_END repeats the
                            // same check to enter the lose effect.
                            if ( QuestCommon.IsAlive(0,0) == false )
                            {
                                QuestCommon.m_eLoseBecause = QuestCommon.LOSE_BECAUSE.enemyAttack;
                            }
                            ChangeGameState(Q_GAME_STATE.TUTORIAL_AFTER_SHOW_BATTLE_ENEMY_INIT);
                        }
                        break;

                    case Q_GAME_STATE.TUTORIAL_AFTER_SHOW_BATTLE_ENEMY_INIT:
                        eRet = QuestTutorial.Init();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.CONTINUE:
                                ChangeGameState(Q_GAME_STATE.TUTORIAL_AFTER_SHOW_BATTLE_ENEMY,true);
                                break;

                            default:
                                ChangeGameState(Q_GAME_STATE.SHOW_BATTLE_ENEMY_END,true);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.TUTORIAL_AFTER_SHOW_BATTLE_ENEMY:
                        eRet = QuestTutorial.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.SHOW_BATTLE_ENEMY_END);
                        }
                        break;

                    case Q_GAME_STATE.SHOW_BATTLE_ENEMY_END:
                        // The order of checks matters: a player loss takes priority over a stage
                        // clear, even when the attack also left no enemy alive. With
                        // m_iFirstAttackSide 1 the player side still follows. Otherwise both sides
                        // are done and the turn ends.
                        if( QuestCommon.IsAlive(0,0) == false )
                        {
                            ChangeGameState(Q_GAME_STATE.SHOW_LOSE_EFFECT_INIT);
                        }
                        else
                        if( QuestCommon.GetAliveCount( QuestCommon.ENEMY, QuestCommon.ALIVE, QuestCommon.CHECK_ORDER.ALL ) == 0 )
                        {
                            ChangeGameState(Q_GAME_STATE.STAGE_END_INIT);
                        }
                        else
                        if( QuestCommon.m_iFirstAttackSide == 1 )
                        {
                            ChangeGameState(Q_GAME_STATE.PLAYER_INIT);
                        }
                        else
                        {
                            ChangeGameState(Q_GAME_STATE.SWITCH_REGULAR_INIT);
                        }
                        break;

                    case Q_GAME_STATE.STAGE_END_INIT:
                        // Three outcomes: CONTINUE plays the stage-end scene, NEXT starts the next
                        // stage directly, and any other value is treated as the quest being won.
                        eRet = QuestStageEnd.Init();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.CONTINUE:
                                ChangeGameState(Q_GAME_STATE.STAGE_END);
                                break;

                            case Q_GAME_STATE_RET.NEXT:
                                ChangeGameState(Q_GAME_STATE.STAGE_START_INIT);
                                break;

                            default:    // WIN
                                ChangeGameState(Q_GAME_STATE.SHOW_WIN_EFFECT_INIT);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.STAGE_END:
                        eRet = QuestStageEnd.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.STAGE_START_INIT);
                        }
                        break;

                    case Q_GAME_STATE.SHOW_WIN_EFFECT_INIT:
                        QuestShowWinEffect.Init();
                        ChangeGameState(Q_GAME_STATE.SHOW_WIN_EFFECT);
                        break;
                        
                    case Q_GAME_STATE.SHOW_WIN_EFFECT:
                        eRet = QuestShowWinEffect.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.COMM_CLEAR_INIT);
                        }
                        break;
                        
                    case Q_GAME_STATE.COMM_CLEAR_INIT:
                        // The start and menu buttons are disabled before the clear, continue-count
                        // and give-up requests are sent.
                        QuestCommon.EnableBtn(QuestObj.goBtnStart,false);
                        QuestCommon.EnableBtn(QuestObj.goBtnMenu,false);
                        // Sends the clear report with the march id and the run totals.
                        // m_iTotalTurn rises only in TURN_END_INIT, which a clear never reaches
                        // for its last turn, so 1 is added. For example, a clear during the first
                        // turn while the total is 0 sends 1.
                        QuestComm.Init(QuestComm.TYPE.CLEAR,(int)QuestData.march_id,QuestCommon.m_iTotalTurn+1,QuestCommon.m_iTotalCombo,QuestCommon.m_iTotalDeath,QuestCommon.m_iTotalLB);
                        ChangeGameState(Q_GAME_STATE.COMM_CLEAR);
                        break;

                    case Q_GAME_STATE.COMM_CLEAR:
                        eRet = QuestComm.Do();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.NEXT:
                                ChangeGameState( Q_GAME_STATE.SHOW_RESULT_1_INIT);
                                break;

                            case Q_GAME_STATE_RET.COMM_ERROR:
                                // The clear, continue-count, continue and give-up requests share
                                // one error path. QuestComm.Error is polled until it returns NEXT,
                                // and the quest then leaves for the main scene with
                                // afterCommError.
                                ChangeGameState(Q_GAME_STATE.COMM_CLEAR_ERROR);
                                break;
                        }
                        break;
                        
                    case Q_GAME_STATE.COMM_CLEAR_ERROR:
                        eRet = QuestComm.Error();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            QuestBackToMain.m_eNextScene = QuestBackToMain.NEXT_SCENE.afterCommError;
                            ChangeGameState(Q_GAME_STATE.BACK_TO_MAIN_INIT);
                        }
                        break;
                        
                    case Q_GAME_STATE.SHOW_RESULT_1_INIT:
                        QuestShowResult1.Init();
                        ChangeGameState(Q_GAME_STATE.SHOW_RESULT_1,true);
                        break;

                    case Q_GAME_STATE.SHOW_RESULT_1:
                        eRet = QuestShowResult1.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState( Q_GAME_STATE.SHOW_RESULT_2_INIT);
                        }
                        break;
                        
                    case Q_GAME_STATE.SHOW_RESULT_2_INIT:
                        QuestShowResult2.Init();
                        ChangeGameState(Q_GAME_STATE.SHOW_RESULT_2,true);
                        break;

                    case Q_GAME_STATE.SHOW_RESULT_2:
                        eRet = QuestShowResult2.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            QuestBackToMain.m_eNextScene = QuestBackToMain.NEXT_SCENE.afterClear;
                            ChangeGameState(Q_GAME_STATE.BACK_TO_MAIN_INIT);
                        }
                        break;

                    case Q_GAME_STATE.SHOW_LOSE_EFFECT_INIT:
                        // Every loss arrives here: from arm selection, the player battle, the
                        // enemy arm skill, or the enemy side's end check.
                        QuestShowLoseEffect.Init();
                        ChangeGameState(Q_GAME_STATE.SHOW_LOSE_EFFECT);
                        break;
                        
                    case Q_GAME_STATE.SHOW_LOSE_EFFECT:
                        eRet = QuestShowLoseEffect.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.COMM_GET_CONTINUE_COUNT_INIT);
                        }
                        break;
                        
                    case Q_GAME_STATE.COMM_GET_CONTINUE_COUNT_INIT:
                        QuestCommon.EnableBtn(QuestObj.goBtnStart,false);
                        QuestCommon.EnableBtn(QuestObj.goBtnMenu,false);
                        // The continue count is fetched before the lose dialog, so the dialog
                        // opens only after the request succeeds.
                        QuestComm.Init(QuestComm.TYPE.GET_CONTINUE_COUNT);
                        ChangeGameState(Q_GAME_STATE.COMM_GET_CONTINUE_COUNT);
                        break;

                    case Q_GAME_STATE.COMM_GET_CONTINUE_COUNT:
                        eRet = QuestComm.Do();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.NEXT:
                                ChangeGameState( Q_GAME_STATE.SHOW_LOSE_DIALOG_INIT);
                                break;

                            case Q_GAME_STATE_RET.COMM_ERROR:
                                ChangeGameState(Q_GAME_STATE.COMM_GET_CONTINUE_COUNT_ERROR);
                                break;
                        }
                        break;
                        
                    case Q_GAME_STATE.COMM_GET_CONTINUE_COUNT_ERROR:
                        eRet = QuestComm.Error();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            QuestBackToMain.m_eNextScene = QuestBackToMain.NEXT_SCENE.afterCommError;
                            ChangeGameState(Q_GAME_STATE.BACK_TO_MAIN_INIT);
                        }
                        break;
                        
                    case Q_GAME_STATE.SHOW_LOSE_DIALOG_INIT:
                        // The usual pattern is inverted here. NEXT from Init goes directly to
                        // giving up without showing the dialog, and every other result, CONTINUE
                        // included, shows it.
                        eRet = QuestShowLoseDialog.Init(QuestShowLoseDialog.DIALOG.CONTINUE);
                        switch ( eRet )
                        {
                            default:
                                ChangeGameState(Q_GAME_STATE.SHOW_LOSE_DIALOG);
                                break;

                            case Q_GAME_STATE_RET.NEXT:
                                ChangeGameState(Q_GAME_STATE.COMM_GIVEUP_INIT);
                                break;
                        }
                        break;
                        
                    case Q_GAME_STATE.SHOW_LOSE_DIALOG:
                        eRet = QuestShowLoseDialog.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            // m_bContinue is read only after Do returns NEXT: true requests a
                            // continue, and false gives up.
                            if ( QuestShowLoseDialog.m_bContinue == true )
                            {
                                ChangeGameState( Q_GAME_STATE.COMM_CONTINUE_INIT);
                            }
                            else
                            {
                                ChangeGameState( Q_GAME_STATE.COMM_GIVEUP_INIT);
                            }
                        }
                        break;
                        
                    case Q_GAME_STATE.COMM_CONTINUE_INIT:
                        // The continue request carries only the march id.
                        QuestComm.Init(QuestComm.TYPE.CONTINUE,(int)QuestData.march_id);
                        ChangeGameState(Q_GAME_STATE.COMM_CONTINUE);
                        break;

                    case Q_GAME_STATE.COMM_CONTINUE:
                        eRet = QuestComm.Do();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.NEXT:
                                // The dark UI overlay is hidden on both success and error.
                                QuestObj.goUIDark.SetActive(false);
                                // After a successful continue, the regulars are restored, fallen
                                // members are revived, and CONTINUE_END resumes the quest at the
                                // point where it was lost.
                                ChangeGameState(Q_GAME_STATE.CONTINUE_SWITCH_REGULAR_INIT);
                                break;

                            case Q_GAME_STATE_RET.COMM_ERROR:
                                QuestObj.goUIDark.SetActive(false);
                                ChangeGameState(Q_GAME_STATE.COMM_CONTINUE_ERROR);
                                break;
                        }
                        break;
                        
                    case Q_GAME_STATE.COMM_CONTINUE_ERROR:
                        eRet = QuestComm.Error();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            QuestBackToMain.m_eNextScene = QuestBackToMain.NEXT_SCENE.afterCommError;
                            ChangeGameState(Q_GAME_STATE.BACK_TO_MAIN_INIT);
                        }
                        break;
                        
                    case Q_GAME_STATE.COMM_GIVEUP_INIT:
                        QuestCommon.EnableBtn(QuestObj.goBtnStart,false);
                        QuestCommon.EnableBtn(QuestObj.goBtnMenu,false);
                        QuestComm.Init(QuestComm.TYPE.GIVEUP,(int)QuestData.march_id);
                        ChangeGameState(Q_GAME_STATE.COMM_GIVEUP);
                        break;
                        
                    case Q_GAME_STATE.COMM_GIVEUP:
                        eRet = QuestComm.Do();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.NEXT:
                                QuestBackToMain.m_eNextScene = QuestBackToMain.NEXT_SCENE.afterGiveUp;
                                ChangeGameState(Q_GAME_STATE.BACK_TO_MAIN_INIT);
                                break;

                            case Q_GAME_STATE_RET.COMM_ERROR:
                                ChangeGameState(Q_GAME_STATE.COMM_GIVEUP_ERROR);
                                break;
                        }
                        break;
                        
                    case Q_GAME_STATE.COMM_GIVEUP_ERROR:
                        eRet = QuestComm.Error();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            QuestBackToMain.m_eNextScene = QuestBackToMain.NEXT_SCENE.afterCommError;
                            ChangeGameState(Q_GAME_STATE.BACK_TO_MAIN_INIT);
                        }
                        break;
                        
                    // コンティニュー時レギュラー正常化
                    case Q_GAME_STATE.CONTINUE_SWITCH_REGULAR_INIT:
                        // InitContinue is the continue variant of the regular switch that runs at
                        // turn end. CONTINUE plays it, and anything else goes straight to
                        // reviving.
                        eRet = QuestSwitchRegular.InitContinue();
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.CONTINUE:
                                ChangeGameState(Q_GAME_STATE.CONTINUE_SWITCH_REGULAR);
                                break;

                            default:
                                ChangeGameState(Q_GAME_STATE.CONTINUE_RELIVE_INIT);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.CONTINUE_SWITCH_REGULAR:
                        eRet = QuestSwitchRegular.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.CONTINUE_RELIVE_INIT);
                        }
                        break;
                        
                    case Q_GAME_STATE.CONTINUE_RELIVE_INIT:
                        // The continue repair and the revival are set up together. Their Init
                        // results are not checked here; CONTINUE_RELIVE polls both Do methods.
                        QuestRepair.Init( QuestRepair.REPAIR_BY.Continue, 0 );
                        QuestShowRelive.Init();
                        // Scans order slots 0 to 5 of side 0 and skips a slot where
                        // GetZenmaroidIdxFromOrder returns -1. Each member found dead is queued
                        // with REPAIR_HP_TYPE.percent and 1.0f.
                        for ( int i=0 ; i<6 ; i++ )         // 対象は我軍のみ
                        {
                            int idx = QuestCommon.GetZenmaroidIdxFromOrder(0,i);
                            if ( idx != -1 && QuestCommon.IsAlive(0,idx) == false )
                            {
                                QuestShowRelive.AddForce( 0, idx, QuestShowRelive.REPAIR_HP_TYPE.percent, 1.0f );
                            }
                        }
                        ChangeGameState(Q_GAME_STATE.CONTINUE_RELIVE,true);
                        break;

                    case Q_GAME_STATE.CONTINUE_RELIVE:
                        // Both Do methods are called every frame, even after one has already
                        // returned NEXT. The state moves on only in a frame where both return
                        // NEXT.
                        Q_GAME_STATE_RET eRet1 = QuestShowRelive.Do();
                        Q_GAME_STATE_RET eRet2 = QuestRepair.Do();

                        if ( eRet1 == Q_GAME_STATE_RET.NEXT
                            && eRet2 == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.CONTINUE_END);
                        }
                        break;

                    case Q_GAME_STATE.CONTINUE_END:
                        // If no enemy is alive, stage end follows. Otherwise the quest resumes at
                        // the state that matches m_eLoseBecause.
                        if ( QuestCommon.GetAliveCount( QuestCommon.ENEMY, QuestCommon.ALIVE, QuestCommon.CHECK_ORDER.ALL ) == 0 )
                        {
                            ChangeGameState(Q_GAME_STATE.STAGE_END_INIT);
                        }
                        else
                        {
                            // 負けた原因によって、次の処理を分ける（状況復帰）
                            switch ( QuestCommon.m_eLoseBecause )
                            {
                                case QuestCommon.LOSE_BECAUSE.enemyAttack:
                                    ChangeGameState(Q_GAME_STATE.SHOW_BATTLE_ENEMY_END);
                                    break;

                                case QuestCommon.LOSE_BECAUSE.enemyArmSkill:
                                    ChangeGameState(Q_GAME_STATE.SHOW_BATTLE_ENEMY_END);
                                    break;
                                
                                case QuestCommon.LOSE_BECAUSE.playerAntiYellow:
                                    // For playerAntiYellow: with no regular enemy alive, the
                                    // player side closes through SHOW_BATTLE_PLAYER_END; otherwise
                                    // the player selects an arm again.
                                    if ( QuestCommon.GetAliveCount( QuestCommon.ENEMY, QuestCommon.ALIVE, QuestCommon.CHECK_ORDER.REGULAR ) == 0 )
                                    {
                                        ChangeGameState(Q_GAME_STATE.SHOW_BATTLE_PLAYER_END);
                                        
                                    }
                                    else
                                    {
                                        ChangeGameState(Q_GAME_STATE.SELECT_ARM_PLAYER_INIT);
                                    }
                                    
                                    break;

                                case QuestCommon.LOSE_BECAUSE.revengeHP_AfterPlayerArmSkill:
                                    ChangeGameState(Q_GAME_STATE.SELECT_ARM_PLAYER_INIT);
                                    break;

                                case QuestCommon.LOSE_BECAUSE.revengeHP_AfterPlayerAttack:
                                    ChangeGameState(Q_GAME_STATE.SHOW_BATTLE_PLAYER_END);
                                    break;

                                default:
                                    // Any other cause, including none, only writes this log, and
                                    // no state is set here.
                                    Debug.Log("死因不明 バグです。");
                                    break;
                            }
                        }
                        // Reset after routing so that the next loss is recorded starting from
                        // none.
                        QuestCommon.m_eLoseBecause = QuestCommon.LOSE_BECAUSE.none;
                        break;
                        
                    case Q_GAME_STATE.SWITCH_REGULAR_INIT:
                        // レギュラー正常化
                        eRet = QuestSwitchRegular.Init();
                        // Reached after each turn's second side and after a winning enemy arm
                        // skill. CONTINUE plays the switch, and any other value ends the turn.
                        switch ( eRet )
                        {
                            case Q_GAME_STATE_RET.CONTINUE:
                                ChangeGameState(Q_GAME_STATE.SWITCH_REGULAR);
                                break;

                            default:
                                ChangeGameState(Q_GAME_STATE.TURN_END_INIT);
                                break;
                        }
                        break;

                    case Q_GAME_STATE.SWITCH_REGULAR:
                        eRet = QuestSwitchRegular.Do();
                        if ( eRet == Q_GAME_STATE_RET.NEXT )
                        {
                            ChangeGameState(Q_GAME_STATE.TURN_END_INIT);
                        }
                        break;
                        
                    // ターン終了
                    case Q_GAME_STATE.TURN_END_INIT:
                        // Both counters rise once per full turn. The move back to TURN_START_INIT
                        // does not loop, so the next turn begins next frame.
                        QuestCommon.m_iTurn++;
                        QuestCommon.m_iTotalTurn++;
                        ChangeGameState(Q_GAME_STATE.TURN_START_INIT);
                        break;

                    case Q_GAME_STATE.BACK_TO_MAIN_INIT:
                        QuestBackToMain.Init();
                        ChangeGameState(Q_GAME_STATE.BACK_TO_MAIN);
                        break;
                        
                    case Q_GAME_STATE.BACK_TO_MAIN:
                        // Final state of this machine: QuestBackToMain.Do is called every frame
                        // and no transition follows.
                        QuestBackToMain.Do();
                        break;

                    default:
                        // An unhandled state only logs. m_bLoop stays false, so the frame ends and
                        // the same message is logged again each frame.
                        Debug.Log("QuestMain.Update() unknown state. m_eQuestState"+QuestCommon.m_eQuestState);
                        break;
                }
                
            }
        }
        catch (System.Exception e)
        {
            // The full exception text goes to the Unity console as an error and to
            // QuestCommon.ScreenLog.
            Debug.LogError(e.ToString());
            // スクリーンログの更新
            QuestCommon.ScreenLog(e.ToString());
        }

	}
	
    /// <summary>
    /// The one-argument form: the new state is handled starting from the next frame.
    /// </summary>
    private void ChangeGameState(Q_GAME_STATE eGameState)
    {
       ChangeGameState(eGameState,false);
    }
    
    /// <summary>
    /// Sets the loop flag along with the state. When a handler calls this several times, as
    /// SHOW_BATTLE_PLAYER_END does, the last call decides both the state and whether Update takes
    /// another pass this frame.
    /// </summary>
    private void ChangeGameState(Q_GAME_STATE eGameState,bool bLoop)
    {
        QuestCommon.m_eQuestState = eGameState;
        m_bLoop = bLoop;
    }

    /// <summary>
    /// Static fields outlive the scene, so Init resets what the state machine reads: the timer,
    /// state INIT, a fresh destroy list, result CONTINUE, the pause flag and the lose cause. Start
    /// calls it after the HUD start and before the sound load.
    /// </summary>
    private void Init()
    {
        QuestCommon.m_cQuestMain = this;        // QuestCommon 内から参照するためにセットしておく
        QuestCommon.m_fTimerSec = 0;
        QuestObj.Init1_LoadingScreen();
        QuestCommon.m_eQuestState = Q_GAME_STATE.INIT;
        // A new list replaces any earlier one rather than clearing it.
        QuestCommon.m_objDestroyList = new List<GameObject>();
        QuestCommon.m_eResult = Q_GAME_STATE_RET.CONTINUE;
        QuestCommon.m_bPause = false;
        QuestCommon.m_eLoseBecause = QuestCommon.LOSE_BECAUSE.none;
    }
    
    // ゼンマロイド本体の破壊主体は常にQuestMainで行うように。
    public void DestroyObject(GameObject obj)
    {
        // オブジェクトを削除.
        Destroy( obj );
    }
}
