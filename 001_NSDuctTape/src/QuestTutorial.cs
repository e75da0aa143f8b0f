/*
 * Runs the scripted tutorial for march ids -1 and -2 as static state checks that the quest flow
 * polls. Start caches the thumb and spotlight components, and it must run before any call that
 * plays a thumb. Init picks a talk from the quest state, stage and turn, and it returns CONTINUE
 * while that talk plays. The caller then polls Do until the talk's theater object is deactivated,
 * after which the thumbs and spotlight for that talk are set up and ShowThumb obeys the new thumb
 * state.
 */
using UnityEngine;

/// <summary>
/// クエスト中のチュートリアル処理
/// </summary>
public class QuestTutorial
{
/* Public *************************************************/
    public enum TALK_STATE
    {
        /// <summary>
        /// Each value's integer is the index into QuestObj.goTutorialDramaTheater, and its name is
        /// the text key given to DramaTheater.PlayText, so reordering or renaming members changes
        /// which talk object and text play; none means no talk is running.
        /// </summary>
        March1Start,
        March1Enemy,
        March1Weapon,
        March1Attack,
        March1NoBullet,
        March1Team,
        March1Leader,
        March1Reload,

        March2LongTap,
        March2Skill,
        March2Ready,
        March2Close,

        //最後尾
        none,
    }
    public enum THUMB_STATE
    {
        none = 0,

        March1Weapon,
        March1NoBullet,
        March1Reload,

        March2LongTap,
        March2Skill,
        March2Skill2,
        March2Ready,
        March2Ready2,
    }

    /// <summary>
    /// Decides whether ShowThumb picks thumbs by arm index or by order; InitThumbAfterTalk and
    /// InitThumb set it.
    /// </summary>
    public static THUMB_STATE	m_eThumbState; //Tutorial中のThumb用
	/// <summary>
	/// Any value other than none means a talk is playing, which makes Init return CONTINUE and Do
	/// wait; Init sets it to none before choosing a talk.
	/// </summary>
	public static TALK_STATE	m_eTalkState = TALK_STATE.March1Start; //Tutorial中のTalk用

	public static GameObject		m_goDramaTheater; //会話
	public static ThumbAnimation[]	m_cThumbAnimation; //指
	public static TutorialSpotLight m_cTutorialSpotLight; //ライト

	/*
	 * Start
	 */
	public static void Start()
	{
		// ThumbAnimation取得
		m_cThumbAnimation = new ThumbAnimation[QuestObj.goTutorialThumb.Length];
		// One entry per thumb object; InitThumbAfterTalk and InitThumb address indices 0 to 2, so
		// at least three thumbs are needed.
		for( int i=0; i<m_cThumbAnimation.Length; i++ ){
			m_cThumbAnimation[i] = QuestObj.goTutorialThumb[i].GetComponent<ThumbAnimation>();
		}

		// TutorialSpotLight取得
		m_cTutorialSpotLight = QuestObj.goTutorialSpotLight.GetComponent<TutorialSpotLight>();
	}

	/*
	 * Init
	 */
	public static Q_GAME_STATE_RET Init()
	{
		Q_GAME_STATE_RET	eRet	= Q_GAME_STATE_RET.NEXT;

		m_eThumbState = THUMB_STATE.none;
		m_eTalkState = TALK_STATE.none;

		// Only march ids -1 and -2 run a tutorial; for any other march Init returns NEXT at once.
		if( IsAvailable() == true )
		{
			//チュートリアルイベント開始
			switch( QuestData.march_id )
			{
				//----------------以下チュートリアルイベント用

				case -1:
					//----------------------------
					// 戦闘開始遭遇
					//----------------------------
					switch( QuestCommon.m_eQuestState )
					{
						//--------------------
						case Q_GAME_STATE.TUTORIAL_BEFORE_MARCH_INIT:
							if( QuestCommon.m_iStage == 0 && QuestCommon.m_iTurn == 0 )
							{
								PlayDramaTheater( TALK_STATE.March1Start );
							}
							break;
						//--------------------
						case Q_GAME_STATE.TUTORIAL_BEFORE_FIRST_ATTACKER_INIT:
							if( QuestCommon.m_iStage == 0 && QuestCommon.m_iTurn == 0 && QuestCommon.m_iAttackSide == 0 )
							{
								PlayDramaTheater( TALK_STATE.March1Enemy );
							}
							break;

						//選択状態
						case Q_GAME_STATE.SELECT_ARM_PLAYER:
							// The three stage/turn checks exclude each other, so at most one talk
							// starts here: stage 0 turn 0 weapon, stage 1 turn 0 no-bullet, stage
							// 1 turn 1 reload.
							if( QuestCommon.m_iStage == 0 && QuestCommon.m_iTurn == 0 )
							{
								PlayDramaTheater( TALK_STATE.March1Weapon );
							}

							if( QuestCommon.m_iStage == 1 && QuestCommon.m_iTurn == 0 )
							{
								PlayDramaTheater( TALK_STATE.March1NoBullet );
							}

							if( QuestCommon.m_iStage == 1 && QuestCommon.m_iTurn == 1 )
							{
								PlayDramaTheater( TALK_STATE.March1Reload );

							}

							break;

						// 戦闘終了
						case Q_GAME_STATE.TUTORIAL_AFTER_SHOW_BATTLE_PLAYER_INIT:

							if( QuestCommon.m_iStage == 0 && QuestCommon.m_iTurn == 0 )
							{
								PlayDramaTheater( TALK_STATE.March1Attack );
							}

							if( QuestCommon.m_iStage == 1 && QuestCommon.m_iTurn == 0 )
							{
								PlayDramaTheater( TALK_STATE.March1Team );
							}

							//チュートリアル戦終了
							if( QuestCommon.m_iStage == 1 && QuestCommon.m_iTurn == 1 )
							{
								// No talk starts in this case, so the check at the end leaves
								// TUTORIAL_END; stage 1 turn 1 after the player's battle therefore
								// ends march -1.
								eRet = Q_GAME_STATE_RET.TUTORIAL_END;
							}

							break;

						//敵ターン
						case Q_GAME_STATE.TUTORIAL_AFTER_SHOW_BATTLE_ENEMY_INIT:
							if( QuestCommon.m_iStage == 1 && QuestCommon.m_iTurn == 0 )
							{
								PlayDramaTheater( TALK_STATE.March1Leader );
							}
							break;
					}
					break;

				//----------------以下チュートリアルクエスト用


				//戦闘 項目2
				case -2:
					switch( QuestCommon.m_eQuestState )
					{
						//カード選択
						case Q_GAME_STATE.SELECT_ARM_PLAYER:
							// March -2 narrows further by the arm-selection sub-state: before
							// selection, turn 0 asks for a long tap and turn 1 for readying, while
							// both long-tap sub-states start the skill talk.
							switch( QuestSelectArm.m_eState )
							{
								case QuestSelectArm.STATE.TUTORIAL_BEFORE_SELECT_ARM_INIT:
									//ロングタップ
									if( QuestCommon.m_iStage == 0 && QuestCommon.m_iTurn == 0 )
									{
										PlayDramaTheater( TALK_STATE.March2LongTap );
									}

									if( QuestCommon.m_iStage == 0 && QuestCommon.m_iTurn == 1 )
									{
										PlayDramaTheater( TALK_STATE.March2Ready );
									}
									break;

								case QuestSelectArm.STATE.TUTORIAL_AFTER_LONGTAP_INIT:
								case QuestSelectArm.STATE.TUTORIAL_AFTER_LONGTAP:
									if( QuestCommon.m_iStage == 0 && QuestCommon.m_iTurn == 0 )
									{
										PlayDramaTheater( TALK_STATE.March2Skill );
									}
									break;
							}
							break;

						//バトルシーン
						case Q_GAME_STATE.TUTORIAL_AFTER_SHOW_BATTLE_PLAYER_INIT:
							if( QuestCommon.m_iStage == 0 && QuestCommon.m_iTurn == 1 )
							{
								PlayDramaTheater( TALK_STATE.March2Close );
							}
							break;
					}
					break;
			}
		}

		//DramaTheaterが再生中はContinueを返し、Doを止める
		if( m_eTalkState != TALK_STATE.none )
		{
			// Overrides NEXT and TUTORIAL_END alike, so the caller must poll Do until the talk
			// finishes.
			eRet = Q_GAME_STATE_RET.CONTINUE;
		}

		return eRet;

	}

    /*
	 * Do
	 */
	public static Q_GAME_STATE_RET Do()
	{
        Q_GAME_STATE_RET	eRet	= Q_GAME_STATE_RET.CONTINUE;

		//DramaTheaterが再生中はContinueを返し、Doを止める
		if( m_eTalkState != TALK_STATE.none )
		{
			//会話が終了後
			if( QuestObj.goTutorialDramaTheater[(int)m_eTalkState] == null || QuestObj.goTutorialDramaTheater[(int)m_eTalkState].activeSelf == false )
			{
				// A null theater entry also counts as a finished talk. m_eTalkState stays set
				// here, so repeated Do calls keep returning NEXT or TUTORIAL_END until Init resets
				// it; with no talk set, Do returns CONTINUE.
				Debug.Log( "QuestTutorial.Do() end m_eTalkState=" + m_eTalkState );
				InitThumbAfterTalk( m_eTalkState );
				// Only the closing talk of march -2 ends the tutorial; every other talk hands
				// control back with NEXT.
				if( m_eTalkState == TALK_STATE.March2Close )
				{
					eRet = Q_GAME_STATE_RET.TUTORIAL_END;
				}
				else
				{
					eRet = Q_GAME_STATE_RET.NEXT;
				}
			}
		}

		return eRet;
	}

	//各会話終了時にしたいThumbSpotLightの初期化
	private static void InitThumbAfterTalk( TALK_STATE eTalkState )
	{
		// Talks with no case here (March1Start, Enemy, Attack, Team, Leader, March2Close) leave
		// the thumb state at none, so ShowThumb does nothing afterwards.
		switch( eTalkState )
		{
			//武器解説
			case TALK_STATE.March1Weapon:
				m_eThumbState = THUMB_STATE.March1Weapon;

				//Thumb
				m_cThumbAnimation[0].PlayTap( QuestObj.goBtnArm[0,0] );
				m_cThumbAnimation[1].PlayTap( QuestObj.goBtnArm[0,1] );
				m_cThumbAnimation[2].PlayTap( QuestObj.goBtnArm[0,2] );

				//SpotLightを指に移動
				UISprite cSprite1 = QuestObj.goBtnArm[0,1].GetComponent<UISprite>();
				// The light is centred on the middle arm button and widened to 3.15 button widths;
				// a 100-wide sprite, for instance, gives a 315-wide light.
				m_cTutorialSpotLight.Show( QuestObj.goBtnArm[0,1].transform.position, new Vector2( cSprite1.width * 3.15f, cSprite1.height ) );

				break;

			//弾切れ解説
			case TALK_STATE.March1NoBullet:
				m_eThumbState = THUMB_STATE.March1NoBullet;

				//Thumb順序入れ替え
				m_cThumbAnimation[0].PlayTap( QuestObj.goBtnArm[0,2] );
				// Here the thumbs point to [0,2], [1,0] and [2,0], and a separate spotlight object
				// is shown instead of m_cTutorialSpotLight.
				m_cThumbAnimation[1].PlayTap( QuestObj.goBtnArm[1,0] );
				m_cThumbAnimation[2].PlayTap( QuestObj.goBtnArm[2,0] );

				//SpotLight表示
				QuestObj.goTutorialSpotLight_March1NoBullet.SetActive( true );

				break;

			//リロード解説
			case TALK_STATE.March1Reload:
				m_eThumbState = THUMB_STATE.March1Reload;

				//Thumb順序
				m_cThumbAnimation[0].PlayTap( QuestObj.goBtnArm[0,0] );
				m_cThumbAnimation[1].PlayTap( QuestObj.goBtnArm[0,1] );
				m_cThumbAnimation[2].PlayTap( QuestObj.goBtnArm[0,2] );

				//SpotLightを指に移動
				UISprite cSprite3 = QuestObj.goBtnArm[0,1].GetComponent<UISprite>();
				m_cTutorialSpotLight.Show( QuestObj.goBtnArm[0,1].transform.position, new Vector2( cSprite3.width * 3f, cSprite3.height ) );

				break;

			//「ロングタップをして」
			case TALK_STATE.March2LongTap:
				m_eThumbState = THUMB_STATE.March2LongTap;

				//Tumbアニメ開始
				m_cThumbAnimation[0].PlayLongTap( QuestObj.goBtnArm[0,0] );
				// A single thumb long-taps the first arm button, and the spotlight is sized from
				// that button's sprite.
				m_cTutorialSpotLight.Show( QuestObj.goBtnArm[0,0], TutorialSpotLight.PICTURE_TYPE._UISprite );
				break;

			//スキルノーティスが「出たら」タップさせる
			case TALK_STATE.March2Skill:
				//スキル出たかチェック
				if( QuestObj.goSkillNoticeBase.activeSelf == true )
				{
				}
				break;

			//「出現した構えるボタンをタップして」
			case TALK_STATE.March2Ready:
				m_eThumbState = THUMB_STATE.March2Ready;

				//Tumbアニメ開始
				m_cThumbAnimation[0].PlayLongTap( QuestObj.goBtnArm[0,0] );
				m_cTutorialSpotLight.Show( QuestObj.goBtnArm[0,0], TutorialSpotLight.PICTURE_TYPE._UISprite );
				break;

		}
	}

	//Thumbをタップ等の状態に変更する。（外部から呼ばれる）
	public static void InitThumb( THUMB_STATE eThumbState )
	{
		m_eThumbState = eThumbState;
		switch( m_eThumbState )
		{
			//「出現した構えるボタンをタップして」
			case THUMB_STATE.March2Ready:
				//Tumbアニメ開始
				m_cThumbAnimation[0].PlayLongTap( QuestObj.goBtnArm[0,0] );
				m_cTutorialSpotLight.Show( QuestObj.goBtnArm[0,0], TutorialSpotLight.PICTURE_TYPE._UISprite );

				break;

			//スキルアニメの説明後、サムを右のほうへ動かせ
			case THUMB_STATE.March2Skill:
				//Tumbアニメ開始
				m_cThumbAnimation[0].SetPosition(new Vector2( 40f, 10f ) );
				// Thumb 0 is placed at a fixed position rather than on a button before the
				// horizontal slide plays.
				m_cThumbAnimation[0].PlaySlideHorizontal();
				break;

			case THUMB_STATE.March2Skill2:
				//Thumb順序
				m_cThumbAnimation[0].PlayTap( QuestObj.goBtnArm[0,0] );
				m_cThumbAnimation[1].PlayTap( QuestObj.goBtnArm[0,1] );
				m_cThumbAnimation[2].PlayTap( QuestObj.goBtnArm[0,2] );

				//SpotLightを指に移動
				UISprite cSprite3 = QuestObj.goBtnArm[0,1].GetComponent<UISprite>();
				m_cTutorialSpotLight.Show( QuestObj.goBtnArm[0,1].transform.position, new Vector2( cSprite3.width * 3.15f, cSprite3.height ) );

				break;

			case THUMB_STATE.March2Ready2:
				//Thumb順序
				m_cThumbAnimation[2].PlayTap( QuestObj.goSkillNoticeExecuteBtn );

				break;

		}
	}

	public static void PlayDramaTheater(TALK_STATE eTalkState)
	{
		m_eTalkState = eTalkState;
		// The array must hold an object at the enum's integer for every talk played; Do detects
		// the end when this object is deactivated.
		QuestObj.goTutorialDramaTheater[(int)m_eTalkState].SetActive(true);

		DramaTheater dramaTheater = QuestObj.goTutorialDramaTheater[(int)m_eTalkState].GetComponent<DramaTheater>();
		// The enum name, e.g. "March1Start", is the key of the text to play.
		dramaTheater.PlayText(m_eTalkState.ToString());
	}

	//チュートリアル対象かチェック
	public static bool IsAvailable()
	{
		if( QuestData.march_id == -1L || QuestData.march_id == -2L )
        {
			return true;
		}
		return false;
	}
	
	/*
	 * Thumb
	 */
	public static void ShowThumb( int iZenmaroidOrder, int iArmIdx, bool bShow )
	{
		// Weapon and reload states select a thumb by arm index, no-bullet by iZenmaroidOrder; any
		// other state ignores the call.
		switch( m_eThumbState )
		{
			//準備
			case THUMB_STATE.March1Weapon:
			case THUMB_STATE.March1Reload:
				QuestObj.goTutorialThumb[iArmIdx].SetActive( bShow );
				break;

			//弾切れ
            case THUMB_STATE.March1NoBullet:
				QuestObj.goTutorialThumb[iZenmaroidOrder].SetActive( bShow );
				break;
		}
	}

	public static void HideAll()
	{
		// Always three thumbs; neither the talk state nor the thumb state is reset, so ShowThumb
		// can still show thumbs afterwards.
		for( int i=0; i<3; i++ ){
			QuestObj.goTutorialThumb[i].SetActive( false );
		}
		QuestObj.goTutorialSpotLight.SetActive( false );
		QuestObj.goTutorialSpotLight_March1NoBullet.SetActive( false );
	}

}
