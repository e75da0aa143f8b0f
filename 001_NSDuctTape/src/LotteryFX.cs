/*
 * Runs the visual sequence of a lottery draw as a timed state machine, driven each frame by Update
 * and by mouse clicks routed through Touched. A click during OPENING turns offsets into absolute
 * deadlines on the running timer m_fTimerSec. Update compares the timer with these deadlines to
 * show and shake the door, ramp the opening particles through SetOpeningSpeed, and then call
 * LotteryScene.OnAppearStart once. InitResult then schedules the treasure graphic scale-up and the
 * marker slide. Later clicks ask LotteryScene.OnProgress whether to replay the result behind a
 * whiteout or a shatter. The static color setters find the instance on "/UI Root (2D)" and call
 * Init themselves, so they can run before Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryFX : MonoBehaviour {
	public enum OPENING_COLOR {
		NORMAL,		// 緑
		SILVER,		// 白
		GOLD,		// ゴールド
		SET,		// 未使用（赤）
		MATERIAL,	// 紫
	}

	/// <summary>
	/// Maps each opening color to an RGB value and forwards it to the Color overload. Any value
	/// outside the listed cases gets the same color as MATERIAL.
	/// </summary>
	public static void SetOpeningColor( OPENING_COLOR eOpeningColor ) {
		switch( eOpeningColor ) {
		case OPENING_COLOR.NORMAL:	SetOpeningColor( new Color( 0x50/255.0f, 0xc0/255.0f, 0x00/255.0f ) );	break;
		case OPENING_COLOR.SILVER:	SetOpeningColor( new Color( 0x5c/255.0f, 0x5c/255.0f, 0x5c/255.0f ) );	break;
		case OPENING_COLOR.GOLD:		SetOpeningColor( new Color( 0x80/255.0f, 0x80/255.0f, 0x00/255.0f ) );	break;
		case OPENING_COLOR.SET:		SetOpeningColor( new Color( 0x80/255.0f, 0x00/255.0f, 0x00/255.0f ) );	break;
		case OPENING_COLOR.MATERIAL:	SetOpeningColor( new Color( 0x80/255.0f, 0x00/255.0f, 0xc0/255.0f ) );	break;

		default:						SetOpeningColor( new Color( 0x80/255.0f, 0x00/255.0f, 0xc0/255.0f ) );	break;
		}
	}
	/// <summary>
	/// The instance is looked up by scene path, so a missing "/UI Root (2D)" object or LotteryFX
	/// component fails here. Init is guarded by m_bInitDone, so it fills m_psOpeningList only on
	/// the first call. The color goes to the root opening system and to every direct child
	/// collected there.
	/// </summary>
	public static void SetOpeningColor( Color color ) {
		LotteryFX script = GameObject.Find( "/UI Root (2D)" ).GetComponent< LotteryFX >();
		script.Init();
		
		for( int i = 0; i < script.m_psOpeningList.Count; i++ ) {
			script.m_psOpeningList[ i ].startColor = color;
		}
	}

	/// <summary>
	/// Rarities 1 through 5 each have their own tint. Zero, negative and higher values all fall
	/// through to the default tint.
	/// </summary>
	public static void SetDoorColor( int iRarity ) {
		switch( iRarity ) {
		case 1:		SetDoorColor( new Color( 0xff/255.0f, 0xff/255.0f, 0xff/255.0f ) );	break;
		case 2:		SetDoorColor( new Color( 0xa0/255.0f, 0xff/255.0f, 0xff/255.0f ) );	break;
		case 3:		SetDoorColor( new Color( 0xff/255.0f, 0xff/255.0f, 0x80/255.0f ) );	break;
		case 4:		SetDoorColor( new Color( 0x40/255.0f, 0xff/255.0f, 0x40/255.0f ) );	break;
		case 5:		SetDoorColor( new Color( 0xff/255.0f, 0x40/255.0f, 0x80/255.0f ) );	break;

		default:	SetDoorColor( new Color( 0xa0/255.0f, 0x40/255.0f, 0xff/255.0f ) );	break;
		}
	}
	/// <summary>
	/// Both door halves get the same color. The lookup and Init behave as in
	/// SetOpeningColor(Color).
	/// </summary>
	public static void SetDoorColor( Color color ) {
		LotteryFX script = GameObject.Find( "/UI Root (2D)" ).GetComponent< LotteryFX >();
		script.Init();
		
		script.m_srDoorTop.color = color;
		script.m_srDoorBottom.color = color;
	}

	/// <summary>
	/// The upper-case timings are offsets in seconds. They are added to m_fTimerSec when a phase
	/// begins, so they are not absolute times.
	/// </summary>
	private float PARTS_APPEAR_START_SEC = 0.0f;		///< パーツの表示を開始するまでの読み込み成功時からの秒数（マーカーの表示開始と調整）
	private float m_fTimerSec;
	private float MARKER_SLIDE_X = 610.0f;	///< キャラクター名マーカーのスライド距離
	
	private float TOUCH_BTN_MOVEIN_START_SEC = 1.0f;		///< モブさんの目が光り始める秒数
	private float OPENING_SPEEDUP_END_SEC = 0.5f;			///< モブさんの目の光に合わせた加速が終了するまでの秒数（加速する箇所のタイミングは別途指定可能）
	
	private float DOOR_SHOW_START_SEC = 1.0f;	///< 扉を表示開始するまでの読み込み成功時からの秒数
	private float DOOR_SHAKE_START_SEC = 2.2f;	///< 揺れ始めるまでの読み込み成功時からの秒数
	private float DOOR_SHAKE_END_SEC = 2.7f;		///< 揺れ終わる（静止する）までの読み込み成功時からの秒数
	/// <summary>
	/// Delay from the click to the result start, which is when OnAppearStart fires on the DOOR
	/// path. For example, a click at 5.0 gives a result start of 8.2.
	/// </summary>
	private float DOOR_WHITEOUT_FULL_SEC = 3.2f;
	
	private float WHITEOUT_ONLY_FULL_SEC = 1.5f;	///< WHITEOUT_ONLY から切り替わるまでの読み込み成功時からの秒数

	private float SHATTERED_CHARACTER_PAUSE_END_SEC = 1.2f;	///< キャラクター画像の表示を遅らせる秒数

	private float PARTS_APPEAR_END_SEC = 1.0f;		///< パーツの表示が完了するまでの読み込み成功時からの秒数
	
	private float MARKER_APPEAR_START_SEC = 1.0f;	///< マーカー等の表示を開始するまでの読み込み成功時からの秒数
	private float MARKER_APPEAR_END_SEC = 2.0f;		///< マーカー等の表示が完了するまでの読み込み成功時からの秒数
	
	private LotteryScene	m_clsLotteryScene;				///< サーバー通信ななし版のためにLotteryScene.csを保持
	
	private GameObject m_goOpening;				///< 実機ガチャのモブさんの目、光のエフェクト
	private GameObject m_goTouchBtn;
	private GameObject m_goDoor;	
	private GameObject m_goCharacter;
	private GameObject m_goShattered;
	private GameObject m_goWhiteOutOnly;


	private Animation m_anmTouchBtn;							///< アニメーションコンポーネント（タッチされたら順方向、されてなければ逆再生）
	private List< ParticleSystem > m_psOpeningList;
	private ParticleSystem m_psCharacter;
	private SpriteRenderer m_srDoorTop;
	private SpriteRenderer m_srDoorBottom;
	private ParticleSystem m_psWhiteOutOnly;
	
	/// <summary>
	/// Absolute deadlines on m_fTimerSec, filled by Touched, InitResult or the RESTORE_WAIT branch.
	/// For a click at 5.0: speed-up runs 5.0 to 5.5, the door shows at 6.0, the shake runs 7.2 to
	/// 7.7, and the result starts at 8.2.
	/// </summary>
	private float m_fOpeningSpeedUpStartSec;
	private float m_fOpeningSpeedUpEndSec;
	private float m_fDoorShowStartSec;
	private float m_fDoorShakeStartSec;
	private float m_fDoorShakeEndSec;
	private float m_fResultStartSec;
	private float m_fPartsAppearStartSec;
	private float m_fPartsAppearEndSec;
	private float m_fMarkerAppearStartSec;
	private float m_fMarkerAppearEndSec;
	
	private string m_strAnmTouchBtnIn = "Gacha_TouchBtn_In";
	private string m_strAnmTouchBtnOut = "Gacha_TouchBtn_Out";

	GameObject m_goAfter;
	
	GameObject m_goMarkerNew;
	GameObject m_goMarkerName;
	GameObject m_goMarkerRarity;
	GameObject m_goMarkerResult;

	/// <summary>
	/// Resting local positions captured in Init. InitResult snaps the markers back to them, and the
	/// slide ends MARKER_SLIDE_X to their left.
	/// </summary>
	Vector2 m_posMarkerNew;
	Vector2 m_posMarkerName;
	Vector2 m_posMarkerRarity;
	Vector2 m_posMarkerResult;

	/// <summary>
	/// Counts Update frames, not seconds, while in RESTORE_WAIT. Touched resets it to zero on
	/// entry.
	/// </summary>
	private int restore_wait_ct = 0;

	/// <summary>
	/// OPENING waits for a click. DOOR, WHITEOUT_ONLY and SHATTER each wait until
	/// m_fResultStartSec, call OnAppearStart once, and move to RESULT_WAIT. RESTORE_WAIT leads to
	/// SHATTER.
	/// </summary>
	private enum STATE {
		OPENING,
		DOOR,
		RESULT_WAIT,
		SHATTER,
		WHITEOUT_ONLY,
		RESTORE_WAIT,
	};
	private STATE m_eState;
	
	private GameObject m_goTreasureGraphic;
	private bool m_bInitDone;
	/// <summary>
	/// Keeps OnAppearStart from firing more than once per phase. It is cleared whenever a new phase
	/// sets a fresh m_fResultStartSec.
	/// </summary>
	private bool m_bOnAppearStartCalled;
	
	/// <summary>
	/// One-shot sound guards. s5 and s6 are cleared only in Init, while s36 is cleared whenever a
	/// whiteout or shatter replay begins, so the result sound can play again.
	/// </summary>
	private bool s5_se_flag = false;
	private bool s6_se_flag = false;
	
	private bool s33_se_flag = false;
	private bool s34_se_flag = false;
	private bool s36_se_flag = false;
	private bool s37_se_flag = false;
	private bool s38_se_flag = false;

	void	Start(){
		Init();
		
		SetOpeningColor( OPENING_COLOR.NORMAL );
	}
	
	void	Init(){
		// The guard makes Init run its lookups only once, whether Start or a static setter calls
		// it first.
		if( m_bInitDone ) return;
		
		m_bInitDone = true;
		m_clsLotteryScene = GameObject.Find( "/UI Root (2D)" ).GetComponent< LotteryScene >();

		m_goOpening			= GameObject.Find( "/FX_Gacha_Opening" );
		m_goTouchBtn		= GameObject.Find( "/FX_Gacha_TouchBtn" );
		m_goDoor			= GameObject.Find( "/FX_Gacha_Door" );
		m_goCharacter		= GameObject.Find( "/FX_Gacha_Character" );
		m_goShattered		= GameObject.Find( "/FX_Gacha_Shattered" );
		m_goWhiteOutOnly	= GameObject.Find( "/FX_Gacha_WhiteOutOnly" );

		// Index 0 is the root opening system and its direct children follow, so Count equals
		// childCount plus one.
		m_psOpeningList = new List< ParticleSystem >();
		m_psOpeningList.Add( m_goOpening.GetComponent< ParticleSystem >() );
		for( int i = 0; i < m_goOpening.transform.childCount; i++ ) {
			m_psOpeningList.Add( m_goOpening.transform.GetChild( i ).GetComponent< ParticleSystem >() );
		}

		m_anmTouchBtn		= m_goTouchBtn.GetComponent< Animation >();
		m_psCharacter		= m_goCharacter.GetComponent< ParticleSystem >();
		m_srDoorTop			= m_goDoor.transform.FindChild( "Door/Door_Top" ).GetComponent< SpriteRenderer >();
		m_srDoorBottom		= m_goDoor.transform.FindChild( "Door/Door_Bottom" ).GetComponent< SpriteRenderer >();
		m_psWhiteOutOnly	= m_goWhiteOutOnly.GetComponent< ParticleSystem >();
		
		m_goMarkerNew		= transform.Find( "Board_right/MarkerNew"		).gameObject;
		m_goMarkerName		= transform.Find( "Board_right/MarkerName"		).gameObject;
		m_goMarkerRarity	= transform.Find( "Board_right/MarkerRarity"	).gameObject;
		// These positions must be read before any marker moves, because InitResult and the slide
		// both work from them.
		m_posMarkerNew		= m_goMarkerNew.transform.localPosition;
		m_posMarkerName		= m_goMarkerName.transform.localPosition;
		m_posMarkerRarity	= m_goMarkerRarity.transform.localPosition;
		
		m_goTreasureGraphic = transform.Find( "Treasure/Graphic" ).gameObject;
		
		m_goTouchBtn.SetActive( false );
		m_goDoor.SetActive( false );
		m_goCharacter.SetActive( false );
		// The graphic starts at zero scale, and RESULT_WAIT grows it to full size.
		oCommon.SetObjectScale( m_goTreasureGraphic, 0.0f, 0.0f );
		m_goShattered.SetActive( false );
		m_goWhiteOutOnly.SetActive( false );
		
		m_psOpeningList[ 0 ].startSpeed = 1.0f;
		
		QuestShowShake.Init();
		
		m_bOnAppearStartCalled = false;

		m_eState = STATE.OPENING;
		// A percent of 0 puts the opening particles at their calm rates until a click ramps them
		// up.
		SetOpeningSpeed( 0.0f );
		
		m_fTimerSec = 0.0f;
		// Set ahead of InitResult, which writes the real start time.
		m_fPartsAppearStartSec = -1.0f;
		
		s5_se_flag = false;
		s6_se_flag = false;
		
		s33_se_flag = false;
		s34_se_flag = false;
		s36_se_flag = false;
		s37_se_flag = false;
		s38_se_flag = false;
	}
	
	
	void	Update () {
		// The timer keeps counting in every state, and all deadlines are absolute values on it.
		m_fTimerSec += Time.deltaTime;
		
		// Touched runs before the state switch, so a click in OPENING is already handled as DOOR
		// in the same frame.
		if( Input.GetMouseButtonDown( 0 ) ) {
			Touched();
		}
		
		switch( m_eState ) {
		case STATE.OPENING:
			// The button appears 1.0 s after Init. The activeSelf check plays the in-animation
			// only once.
			if( m_fTimerSec >= TOUCH_BTN_MOVEIN_START_SEC ) {
				if( ! m_goTouchBtn.activeSelf ) {
					m_goTouchBtn.SetActive( true );
					m_anmTouchBtn.Stop();
					m_anmTouchBtn.Play( m_strAnmTouchBtnIn );
				}
			}
			break;
		
		case STATE.DOOR:
			// Ramps the opening speed from 0 at the click to 1 at the end of the speed-up window.
			float fPercent = oCommon.GetPercent( m_fTimerSec, m_fOpeningSpeedUpStartSec, m_fOpeningSpeedUpEndSec, oCommon.ACCEL.NONE, 1 );
			SetOpeningSpeed( fPercent );
			
			if( m_fTimerSec >= m_fDoorShowStartSec ) {
				if( ! m_goDoor.activeSelf ) {
					m_goDoor.SetActive( true );
				}
			}
			if( m_goDoor.activeSelf ) {
				if( m_fTimerSec >= m_fDoorShakeStartSec && m_fTimerSec < m_fDoorShakeEndSec ) {
					fPercent = oCommon.GetPercent( m_fTimerSec, m_fDoorShakeStartSec, m_fDoorShakeEndSec, oCommon.ACCEL.NONE, 0 );
					// The shake range shrinks as progress grows. At progress 0 the offsets are
					// ±0.1, at 0.5 they are ±0.05, and they reach 0 at the shake end.
					QuestShowShake.Do( m_goDoor,	-( 1.0f - fPercent )/ 10.0f, +( 1.0f - fPercent )/ 10.0f,	-( 1.0f - fPercent )/ 10.0f, +( 1.0f - fPercent )/ 10.0f );
					 
					if( ! s5_se_flag ) {
						s5_se_flag = true;
						ManagerSFX.Play(DataSFX.content.s05_gachaShutter);
					}
					
					// The opening effect and the button are hidden on the first frame of the
					// shake.
					if( m_goOpening.activeSelf ) {
						m_goOpening.SetActive( false );
						m_goTouchBtn.SetActive( false );
					}
				} else if( m_fTimerSec >= m_fDoorShakeEndSec ) {
					QuestShowShake.End( m_goDoor );
					
					if( ! s6_se_flag ) {
						s6_se_flag = true;
						ManagerSFX.Play(DataSFX.content.s06_gachaWhiteOut);
					}


				}
			}
			// At the result start, the character object is shown and the scene is notified once.
			// InitResult then lays out the parts and marker timeline from m_fResultStartSec.
			if( m_fTimerSec >= m_fResultStartSec && ! m_bOnAppearStartCalled ) {
				Debug.Log( "DOOR OnAppearStart()" );
				m_bOnAppearStartCalled = true;
				m_goCharacter.SetActive( true );
				m_clsLotteryScene.OnAppearStart();
				m_eState = STATE.RESULT_WAIT;
				InitResult();
			}
			break;
			
		case STATE.WHITEOUT_ONLY:
			if( m_fTimerSec >= m_fResultStartSec && ! m_bOnAppearStartCalled ) {
				Debug.Log( "WHITEOUT_ONLY OnAppearStart()" );
				m_bOnAppearStartCalled = true;
				m_clsLotteryScene.OnAppearStart();
				m_eState = STATE.RESULT_WAIT;
				InitResult();
			}
			break;
			
		case STATE.SHATTER:
			// Resumes the character particles that were paused on leaving RESTORE_WAIT, then hands
			// over to RESULT_WAIT as the other paths do.
			if( m_fTimerSec >= m_fResultStartSec && ! m_bOnAppearStartCalled ) {
				Debug.Log( "SHATTER OnAppearStart()" );
				m_bOnAppearStartCalled = true;
				m_psCharacter.Play();
				m_clsLotteryScene.OnAppearStart();
				m_eState = STATE.RESULT_WAIT;
				InitResult();
			}
			break;
			
		case STATE.RESULT_WAIT:
			// The treasure graphic scales from 0 to 1 between the parts start and end, using
			// ACCEL.GAIN. With a result start of 8.2 this runs 8.2 to 9.2. After that the scale is
			// pinned at 1 and the result sound plays once.
			if( m_fTimerSec > m_fPartsAppearStartSec && m_fTimerSec <= m_fPartsAppearEndSec ) {
				fPercent = oCommon.GetPercent( m_fTimerSec, m_fPartsAppearStartSec, m_fPartsAppearEndSec, oCommon.ACCEL.GAIN, 4 );
				oCommon.SetObjectScale( m_goTreasureGraphic, fPercent, fPercent );
			} else if( m_fTimerSec > m_fPartsAppearEndSec ) {
				oCommon.SetObjectScale( m_goTreasureGraphic, 1.0f, 1.0f );
				if( ! s36_se_flag ) {
					ManagerSFX.Play(DataSFX.content.s36_gachaResult);
					s36_se_flag = true;
				}
			}
			
			// In the same example, the markers slide 610 units left of their resting positions
			// between 9.2 and 10.2. After that they are pinned in place, and the door, whiteout
			// and shatter objects are hidden every frame.
			if( m_fTimerSec > m_fMarkerAppearStartSec && m_fTimerSec <= m_fMarkerAppearEndSec ) {
				fPercent = oCommon.GetPercent( m_fTimerSec, m_fMarkerAppearStartSec, m_fMarkerAppearEndSec, oCommon.ACCEL.REDUCE, 4 );
				oCommon.MoveObject( m_goMarkerNew,		fPercent, m_posMarkerNew.x,		m_posMarkerNew.y,		m_posMarkerNew.x - MARKER_SLIDE_X,		m_posMarkerNew.y	 );
				oCommon.MoveObject( m_goMarkerName,		fPercent, m_posMarkerName.x,	m_posMarkerName.y,		m_posMarkerName.x - MARKER_SLIDE_X,		m_posMarkerName.y	 );
				oCommon.MoveObject( m_goMarkerRarity,	fPercent, m_posMarkerRarity.x,	m_posMarkerRarity.y,	m_posMarkerRarity.x - MARKER_SLIDE_X,	m_posMarkerRarity.y	 );
			} else if( m_fTimerSec > m_fMarkerAppearEndSec ) {
				oCommon.SetObjectPos( m_goMarkerNew,	 m_posMarkerNew.x - MARKER_SLIDE_X,		m_posMarkerNew.y    );
				oCommon.SetObjectPos( m_goMarkerName,	 m_posMarkerName.x - MARKER_SLIDE_X,	m_posMarkerName.y   );
				oCommon.SetObjectPos( m_goMarkerRarity,	 m_posMarkerRarity.x - MARKER_SLIDE_X,	m_posMarkerRarity.y );

				m_goDoor.SetActive(false);
				m_goWhiteOutOnly.SetActive(false);
				m_goShattered.SetActive(false);
			}
			break;
			
		case STATE.RESTORE_WAIT:	// タップ待ちはしてないけど一応付けておこう
			
			restore_wait_ct++;		// デバッグ用に60f固定で遷移させる

				// Moves on in the 61st frame, so the wait lasts a number of frames and its length
				// in seconds depends on the frame rate. The result is then scheduled
				// SHATTERED_CHARACTER_PAUSE_END_SEC later, with the character particles paused and
				// the shatter object shown.
				if(restore_wait_ct > 60){
					Debug.Log("でっかい、ふっかつです。");
					m_eState = STATE.SHATTER
					;
					m_bOnAppearStartCalled = false;
					m_fResultStartSec = m_fTimerSec + SHATTERED_CHARACTER_PAUSE_END_SEC;
				
					m_psCharacter.Pause();
					m_goShattered.SetActive( true );

					ManagerSFX.Play(DataSFX.content.s38_glassBreakEnd);

					s36_se_flag = false;
					s37_se_flag = false;
					s38_se_flag = false;	
					
					
				}
			
			break;	
			
		}
	}
	
	/// <summary>
	/// Snaps the markers back to their resting positions and turns the offsets into absolute times
	/// from m_fResultStartSec, so callers must set that value first. With 8.2, the parts run 8.2 to
	/// 9.2 and the markers 9.2 to 10.2.
	/// </summary>
	void	InitResult() {
		oCommon.SetObjectPos( m_goMarkerNew, m_posMarkerNew.x, m_posMarkerNew.y );
		oCommon.SetObjectPos( m_goMarkerName, m_posMarkerName.x, m_posMarkerName.y );
		oCommon.SetObjectPos( m_goMarkerRarity, m_posMarkerRarity.x, m_posMarkerRarity.y );
		
		m_fPartsAppearStartSec		= m_fResultStartSec + PARTS_APPEAR_START_SEC;
		m_fPartsAppearEndSec		= m_fResultStartSec + PARTS_APPEAR_END_SEC;
		m_fMarkerAppearStartSec		= m_fResultStartSec + MARKER_APPEAR_START_SEC;
		m_fMarkerAppearEndSec		= m_fResultStartSec + MARKER_APPEAR_END_SEC;
	}
	
	/// <summary>
	/// Only OPENING and RESULT_WAIT react, and clicks in any other state are ignored.
	/// </summary>
	void	Touched() {
		switch( m_eState ) {
		case STATE.OPENING:
				m_eState = STATE.DOOR;
				
				m_bOnAppearStartCalled = false;
				
				// All DOOR deadlines are measured from the time of the click.
				m_fOpeningSpeedUpStartSec = m_fTimerSec;
				m_fOpeningSpeedUpEndSec = m_fTimerSec + OPENING_SPEEDUP_END_SEC;
				m_fDoorShowStartSec = m_fTimerSec + DOOR_SHOW_START_SEC;
				m_fDoorShakeStartSec = m_fTimerSec + DOOR_SHAKE_START_SEC;
				m_fDoorShakeEndSec = m_fTimerSec + DOOR_SHAKE_END_SEC;
				m_fResultStartSec = m_fTimerSec + DOOR_WHITEOUT_FULL_SEC;
				
				// If the click comes before the button has moved in, the button is activated here
				// so its out-animation still plays.
				if( ! m_goTouchBtn.activeSelf ) {
					m_goTouchBtn.SetActive( true );
				}
				m_anmTouchBtn.Stop();
				m_anmTouchBtn.Play( m_strAnmTouchBtnOut );
			break;
			
		case STATE.RESULT_WAIT:
			// Clicks are ignored until the treasure graphic has finished scaling up.
			if( m_fTimerSec > m_fPartsAppearEndSec ) {
				m_goDoor.SetActive(false);
				m_goWhiteOutOnly.SetActive(false);
				m_goShattered.SetActive(false);

				int iRet = m_clsLotteryScene.OnProgress();
					Debug.Log( "LotteryFX.Touched() RESULT_WAIT m_clsLotteryScene.OnProgress()=" + iRet );
				
				// A return of 2 plays the glass-break sound and enters RESTORE_WAIT. A return of 1
				// replays the result behind a whiteout, 1.5 s later. Any other value leaves the
				// state at RESULT_WAIT, with the effect objects hidden.
				switch( iRet ) {
					case 2:
						Debug.Log("でっかい、ふっかつに切り替わります。");
						ManagerSFX.Play(DataSFX.content.s37_glassBreakStart );
						restore_wait_ct  = 0;
						m_eState = STATE.RESTORE_WAIT;
					break;
				
					case 1:
						m_eState = STATE.WHITEOUT_ONLY;

						m_bOnAppearStartCalled = false;
						m_fResultStartSec = m_fTimerSec + WHITEOUT_ONLY_FULL_SEC;
					 
						m_goWhiteOutOnly.SetActive( true );
					 
						ManagerSFX.Play(DataSFX.content.s06_gachaWhiteOut );
					 
						s36_se_flag = false;
						s37_se_flag = false;
						s38_se_flag = false;	
					break;
				}
			}
			break;
		}	
	}
	
	// 雰囲気エフェクト
	public	void	SetOpeningSpeed( float fPercent ) {
		// Each opening particle system is picked by its GameObject name. Systems with names not
		// listed here keep their settings. For Dot, percent 0 gives lifetime 1.0 and rate 50, and
		// percent 1 gives lifetime 0.5 and rate 300. The rate grows with the square of percent, so
		// at 0.5 it is 112.5.
		for( int i = 0; i < m_psOpeningList.Count; i++ ) {
			if( m_psOpeningList[ i ].gameObject.name == "Dot" ) {
				m_psOpeningList[ i ].startLifetime = 1.0f - fPercent * 0.5f;
				m_psOpeningList[ i ].emissionRate = 50.0f + fPercent * fPercent * 250.0f;
			} else if( m_psOpeningList[ i ].gameObject.name == "black line" ) {
				m_psOpeningList[ i ].emissionRate = 10.0f + fPercent * fPercent * 40.0f;
				m_psOpeningList[ i ].startLifetime = 1.0f - fPercent * 0.5f;
			} else if( m_psOpeningList[ i ].gameObject.name == "Dot_Black" ) {
				m_psOpeningList[ i ].startLifetime = 1.0f - fPercent * 0.5f;
				m_psOpeningList[ i ].startSpeed = 0.2f + fPercent * 7.8f;
			} else if( m_psOpeningList[ i ].gameObject.name == "Dot_cyber" ) {
				m_psOpeningList[ i ].startLifetime = 1.0f - fPercent * 0.5f;
				m_psOpeningList[ i ].startSpeed = 0.2f + fPercent * 7.8f;
				m_psOpeningList[ i ].emissionRate = 30.0f + fPercent * 70.0f;
			} else if( m_psOpeningList[ i ].gameObject.name == "circle" ) {
				m_psOpeningList[ i ].emissionRate = 0.5f + fPercent * 2.5f;
				m_psOpeningList[ i ].startLifetime = 1.0f - fPercent * 0.5f;
				// The cast truncates the count. For example, percent 0.5 gives 1 + 4.5 = 5.5,
				// which becomes 5 particles.
				m_psOpeningList[ i ].maxParticles = ( int )( 1 + fPercent * 9 );
			} else if( m_psOpeningList[ i ].gameObject.name == "CircleA" ) {
				m_psOpeningList[ i ].emissionRate = 0.0f + fPercent * 2.0f;
				m_psOpeningList[ i ].startLifetime = 4.0f - fPercent * 3.8f;
			} else if( m_psOpeningList[ i ].gameObject.name == "CircleB" ) {
				m_psOpeningList[ i ].emissionRate = 0.0f + fPercent * 4.0f;
			} else if( m_psOpeningList[ i ].gameObject.name == "CircleC" ) {
				m_psOpeningList[ i ].emissionRate = 0.0f + fPercent * 4.0f;
			}
		}
	}
}
