/*
 * Plays a timed staff-credits sequence: Start launches one coroutine that downloads eleven sets of
 * land, sky and character images and another that loads the closing BGM. Update drives a
 * storyboard state machine on a running timer. Storyboard 0 idles until loading ends, 1 waits a
 * second and for the BGM, 2 shows the header text, 3–13 each show one image set with credit text,
 * and 14 waits two seconds and loads the next scene. The order is 1–9, 15, 10–14. Each storyboard
 * runs INIT once to set its time window and objects, then DO steps that fade in, hold, fade out
 * and choose the successor through changeState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EpilogueScene : MonoBehaviour
{
	/// <summary>
	/// Number of image sets. The rows of resources and the built-in SceneParams array both have
	/// this length, matching storyboards 3–13, where row = storyboard − 3.
	/// </summary>
	private const int STEP_COUNT = 11;

	public const string m_strNextScene = "GameMain";

	/// <summary>
	/// Indexed [set, slot], where slot 0 is land, 1 is sky and 2 is character. Filled in Load and
	/// read when an image storyboard enters INIT.
	/// </summary>
	private LateResource[,] resources;

	/// <summary>
	/// INIT runs once on entering a storyboard to set timings and objects. DO runs on each frame
	/// after that until the storyboard hands off.
	/// </summary>
	public enum STATE {
		INIT,
		DO,
	}

	private STATE	m_eState;

	/// <summary>
	/// Stays 0 until Load completes, then changeState moves it along 1–9, 15, 10–14.
	/// </summary>
	private int		m_iStoryboardNo;

	/// <summary>
	/// When changeState sets this, Update re-runs its switch in the same frame, so a storyboard's
	/// INIT and its first DO pass happen together.
	/// </summary>
	private bool	m_bLoop;

	/// <summary>
	/// Absolute times on m_fTimerSec for fade-in start, fade-in end, fade-out start and end of the
	/// current storyboard, all set in INIT.
	/// </summary>
	private float	m_fStartSec;
	private float	m_fFadeInEndSec;
	private float	m_fFadeOutStartSec;
	private float	m_fEndSec;
	/// <summary>
	/// Sums Time.deltaTime from the first Update, including the loading period. Every window is an
	/// offset from it.
	/// </summary>
	private float	m_fTimerSec;

	private GameObject		m_goBGLand;
	private GameObject		m_goBGSky;
	private GameObject		m_goCharacter;
	private GameObject		m_goTxtStaffTitle;
	private GameObject		m_goTxtStaffName;
	private GameObject		m_goWindow;

	/// <summary>
	/// Keyed by storyboard number. Titles cover 3–13 and names cover 2–13 plus 15, which are
	/// exactly the numbers that look them up.
	/// </summary>
	public static Dictionary<int, string> m_dicStrStaffTitle;
	public static Dictionary<int, string> m_dicStrStaffName;
	
	private bool	m_bPause;

	/// <summary>
	/// Storyboard 1 will not advance until this is true, so the BGM is loaded before storyboard 2
	/// plays it.
	/// </summary>
	private bool	m_bSoundLoadDone;

	void Start()
	{
		// Keeps Update idle in case 0 while both coroutines run.
		m_iStoryboardNo = 0;

		StartCoroutine( Load() );
		StartCoroutine(LoadSounds() );
	}

	IEnumerator LoadSounds()
	{
		m_bSoundLoadDone = false;
		_ManagerCore.Start();
		yield return StartCoroutine( ManagerBGM.Load( DataBGM.content.b09_op_ed ) );
		m_bSoundLoadDone = true;
	}

	IEnumerator Load() {
		// With no parameters from the calling scene, the built-in list of eleven image sets is
		// used. Passed parameters must hold at least STEP_COUNT entries, each with the three keys
		// read below.
		if (MyApplication.SceneParams == null || MyApplication.SceneParams.Length == 0) {
			MyApplication.SceneParams = new object[STEP_COUNT] {
			new Dictionary<string, string>() {
				{"bgi_land", "img/land/haikei_02b01-L.png"},
				{"bgi_sky", "img/sky/haikei_02a01.png"},
				{"bgi_character", "img/character/full/momiji_01.png"},
			},new Dictionary<string, string>() {
				{"bgi_land", "img/land/haikei_02b02-L.png"},
				{"bgi_sky", "img/sky/haikei_02a02.png"},
				{"bgi_character", "img/character/full/ruri_03.png"},
			},new Dictionary<string, string>() {
				{"bgi_land", "img/land/haikei_02b03-L.png"},
				{"bgi_sky", "img/sky/haikei_02a03.png"},
				{"bgi_character", "img/character/full/wakaba_04.png"},
			},new Dictionary<string, string>() {
				{"bgi_land", "img/land/haikei_02b04-L.png"},
				{"bgi_sky", "img/sky/haikei_02a04.png"},
				{"bgi_character", "img/character/full/usami_06.png"},
			},new Dictionary<string, string>() {
				{"bgi_land", "img/land/haikei_02b05-L.png"},
				{"bgi_sky", "img/sky/haikei_02a05.png"},
				{"bgi_character", "img/character/full/hiro_03.png"},
			},new Dictionary<string, string>() {
				{"bgi_land", "img/land/haikei_03b01-L.png"},
				{"bgi_sky", "img/sky/haikei_03a01.png"},
				{"bgi_character", "img/character/full/nain_01.png"},
			},new Dictionary<string, string>() {
				{"bgi_land", "img/land/haikei_03b02-L.png"},
				{"bgi_sky", "img/sky/haikei_03a02.png"},
				{"bgi_character", "img/character/full/kirariA_02.png"},
			},new Dictionary<string, string>() {
				{"bgi_land", "img/land/haikei_03b03-L.png"},
				{"bgi_sky", "img/sky/haikei_03a03.png"},
				{"bgi_character", "img/character/full/kirariB_01.png"},
			},new Dictionary<string, string>() {
				{"bgi_land", "img/land/haikei_03b04-L.png"},
				{"bgi_sky", "img/sky/haikei_03a04.png"},
				{"bgi_character", "img/character/full/shizuku_03.png"},
			},new Dictionary<string, string>() {
				{"bgi_land", "img/land/haikei_03b05-L.png"},
				{"bgi_sky", "img/sky/haikei_03a05.png"},
				{"bgi_character", "img/character/full/mai_02.png"},
			},new Dictionary<string, string>() {
				{"bgi_land", "img/land/haikei_04b06-L.png"},
				{"bgi_sky", "img/sky/haikei_04a06.png"},
				{"bgi_character", "img/character/full/hikaru_01.png"},
			}
			};
		}
		// FuzzyValue wraps the parameter array so each step can be indexed by position and then by
		// key.
		FuzzyValue steps = new FuzzyValue(MyApplication.SceneParams);

		this.resources = new LateResource[STEP_COUNT, 3];
		for (int i = 0; i < STEP_COUNT; i++) {
			this.resources[i, 0] = new LateResource((string)steps[i]["bgi_land"]);
			this.resources[i, 1] = new LateResource((string)steps[i]["bgi_sky"]);
			this.resources[i, 2] = new LateResource((string)steps[i]["bgi_character"]);
		}

		// Waits until the downloads started above have finished, so GetGraphic later has data to
		// return.
		yield return StartCoroutine(LateResource.WaitForDownloads());

		// Object references are only assigned here. Case 0 keeps Update from reaching an INIT that
		// uses them before Load sets storyboard 1.
		m_goBGLand			= transform.Find("BgLand").gameObject;
		m_goBGSky			= transform.Find("BgSky").gameObject;
		m_goCharacter		= transform.Find("Character").gameObject;
		m_goTxtStaffTitle	= transform.Find("txtStaffTitle").gameObject;
		m_goTxtStaffName	= transform.Find("txtStaffName").gameObject;
		m_goWindow			= transform.Find("Talk").gameObject;

		// Everything starts hidden, and each storyboard's INIT re-enables the objects it needs.
		m_goBGLand.SetActive( false );
		m_goBGSky.SetActive( false );
		m_goCharacter.SetActive( false );
		m_goTxtStaffTitle.SetActive( false );
		m_goTxtStaffName.SetActive( false );
		m_goWindow.SetActive( false );

		// Rebuilt on each Load, replacing the static dictionaries from any earlier run of the
		// scene.
		m_dicStrStaffTitle = new Dictionary<int, string>();
		m_dicStrStaffTitle.Add( 3, "[FFFF00]キャラクターデザイン[-]" );
		m_dicStrStaffTitle.Add( 4, "[FFFF00]メカニックデザイン[-]" );
		m_dicStrStaffTitle.Add( 5, "[FFFF00]UI/グラフィック/ロゴデザイン[-]" );
		m_dicStrStaffTitle.Add( 6, "[FFFF00]背景[-]" );
		m_dicStrStaffTitle.Add( 7, "[FFFF00]ゼネラルマネージャー[-]" );
		m_dicStrStaffTitle.Add( 8, "[FFFF00]プロデューサー[-]" );
		m_dicStrStaffTitle.Add( 9, "[FFFF00]プログラム開発[-]" );
		m_dicStrStaffTitle.Add( 10, "[FFFF00]サウンド[-]" );
		m_dicStrStaffTitle.Add( 11, "[FFFF00]ボイス[-]" );
		m_dicStrStaffTitle.Add( 12, "[FFFF00]スペシャルサンクス[-]" );
		m_dicStrStaffTitle.Add( 13, "2015" );

		m_dicStrStaffName = new Dictionary<int, string>();
		m_dicStrStaffName.Add( 2, "女子メカ！\n- ねじまき学園生徒会戦記 -\n\nSTAFF" );
		m_dicStrStaffName.Add( 3, "青木 一郎" );
		m_dicStrStaffName.Add( 4, "青木 一郎  森田 健二  ほしの\nQ  ベルナード  黒鷺" );
		m_dicStrStaffName.Add( 5, "川上 三郎" );
		m_dicStrStaffName.Add( 6, "森田 健二" );
		m_dicStrStaffName.Add( 7, "西村 四郎" );
		m_dicStrStaffName.Add( 8, "東 五郎" );
		m_dicStrStaffName.Add( 9, "- サンプルワークス -" );
		m_dicStrStaffName.Add( 10, "北川 六郎（サンプルワークス）\n南 七郎" );
		m_dicStrStaffName.Add( 11, "みどりの" );
		m_dicStrStaffName.Add( 12, "黒鷺\nポポロンズ" );
		m_dicStrStaffName.Add( 13, "スタジオサンプルサウンド" );
		m_dicStrStaffName.Add( 15, "北川 六郎  中村 八郎\nソーダ山田  松本 九郎" );

		// Setting storyboard 1 here releases Update from the idle case 0, so the sequence begins
		// only after images and references are ready.
		this.m_eState = STATE.INIT;
		this.m_iStoryboardNo = 1;
		this.m_fStartSec = 0.0f;
	}

	void Update()
	{
		m_bLoop = true;

		m_fTimerSec += Time.deltaTime;

		while( m_bLoop )
		{
			// Cleared on each pass. Only a changeState call with bLoop true runs the switch again.
			m_bLoop = false;

			switch( m_iStoryboardNo )
			{
			case 0 :

				break;

			case 1 :
				switch( m_eState )
				{
				case STATE.INIT :
					// A one-second lead-in. If the BGM is still loading after it, DO rechecks on
					// every frame until m_bSoundLoadDone is true.
					m_fStartSec = m_fTimerSec;
					m_fEndSec = m_fTimerSec + 1.0f;

					changeState( m_iStoryboardNo, STATE.DO, true );
					break;

				case STATE.DO :
					if( oCommon.IsTimerBetween( m_fTimerSec, m_fStartSec, m_fEndSec ) )
					{
					}
					else if( oCommon.IsTimerBetween( m_fTimerSec, m_fEndSec ) )
					{
						// if 1 sec end, and sound(BGM) is already loaded, then go next storyboard
						if( m_bSoundLoadDone == true )
						{
							changeState( m_iStoryboardNo + 1, STATE.INIT, false );
						}
					}
					break;
				}
				break;

			case 14 :
				switch( m_eState )
				{
				case STATE.INIT :
					m_fStartSec = m_fTimerSec;
					// A final two-second pause after storyboard 13, before leaving the scene.
					m_fEndSec = m_fTimerSec + 2.0f;

					changeState( m_iStoryboardNo, STATE.DO, true );
					break;

				case STATE.DO :
					if( oCommon.IsTimerBetween( m_fTimerSec, m_fStartSec, m_fEndSec ) )
					{
					}
					else if( oCommon.IsTimerBetween( m_fTimerSec, m_fEndSec ) )
					{
						// An empty array makes a later entry into this scene's Load fall back to
						// the built-in image list.
						MyApplication.SceneParams = new object[0];

						// go to next scene
						Application.LoadLevel( m_strNextScene );
					}
					break;
				}
				break;

			default :

				switch( m_eState )
				{
				case STATE.INIT :
					if( m_iStoryboardNo == 2 )
					{
						// BGM starts on entering storyboard 2, which is reached only after the
						// sound load finished.
						ManagerBGM.Play( DataBGM.content.b09_op_ed );
					}

					// Default window is a 0.5 s fade-in, a hold until +8.5 s and a fade-out until
					// +9 s. For example, INIT at timer 20.0 gives fade-in 20.0–20.5, hold to 28.5
					// and fade-out 28.5–29.0, then the next storyboard.
					m_fStartSec = m_fTimerSec;
					m_fFadeInEndSec = m_fTimerSec + 0.5f;

					switch( m_iStoryboardNo )
					{
					// Storyboard 9 holds until +10.5 s and ends at +11 s. Its fade-out only lowers
					// the name label's alpha, so its images stay on screen for storyboard 15.
					case 9 :
						m_fFadeOutStartSec = m_fTimerSec + 9.0f + 1.5f;
						m_fEndSec = m_fTimerSec + 9.0f + 2.0f;
						break;

					// Storyboard 13 holds until +10.5 s and takes two seconds to fade out, ending
					// at +12.5 s.
					case 13 :
						m_fFadeOutStartSec = m_fTimerSec + 9.0f + 1.5f;
						m_fEndSec = m_fTimerSec + 9.0f + 3.5f;
						break;

					default :
						m_fFadeOutStartSec = m_fTimerSec + 8.5f;
						m_fEndSec = m_fTimerSec + 9.0f;
						break;
					}

					// Image storyboards 3–13 load row m_iStoryboardNo − 3, so 3 maps to row 0 and
					// 13 to row 10. Storyboard 2 is text only, and 15 keeps the textures left by
					// 9.
					if( m_iStoryboardNo != 2 && m_iStoryboardNo != 15 )
					{
						LateResource.ClearCache();
						Debug.Log("m_iStoryboardNo="+m_iStoryboardNo);
						m_goBGLand.GetComponent<UITexture>().mainTexture = (Texture)this.resources[m_iStoryboardNo-3,0].GetGraphic();
						m_goBGSky.GetComponent<UITexture>().mainTexture = (Texture)this.resources[m_iStoryboardNo-3,1].GetGraphic();
						m_goCharacter.GetComponent<UITexture>().mainTexture = (Texture)this.resources[m_iStoryboardNo-3,2].GetGraphic();
						m_goBGLand.SetActive( true );
						m_goBGSky.SetActive( true );
						if( m_iStoryboardNo == 13 )
						{
							oCommon.SetObjectPos( m_goBGSky, 0f, -546f );
						}
						m_goCharacter.SetActive( true );

						// Even storyboards put the character on the right at x = 200. Odd ones put
						// it on the left at x = −200 with an x-scale of −1, which mirrors the
						// image. For example, 4 is on the right and 5 is on the left, mirrored.
						if( m_iStoryboardNo % 2 == 0 )	// right
						{
							oCommon.SetObjectPos( m_goCharacter, 200f, 0f );
							oCommon.SetObjectScale( m_goCharacter, 1.0f, 1.0f );
						}
						else
						{
							oCommon.SetObjectPos( m_goCharacter, -200f, 0f );
							oCommon.SetObjectScale( m_goCharacter, -1.0f, 1.0f );
						}
					}

					// Storyboard 2 hides the images, and every other storyboard, 15 included,
					// shows them.
					if( m_iStoryboardNo != 2 )
					{
						m_goBGLand.SetActive( true );
						m_goBGSky.SetActive( true );
						m_goCharacter.SetActive( true );
					}
					else
					{
						m_goBGLand.SetActive(false);
						m_goBGSky.SetActive(false);
						m_goCharacter.SetActive(false);
					}

					// Storyboard 15 has no title key, so the title label keeps storyboard 9's
					// text, and the check below re-shows it.
					if( m_iStoryboardNo != 2 && m_iStoryboardNo != 15 )
					{
						oCommon.SetUILabelText( m_goTxtStaffTitle, m_dicStrStaffTitle[m_iStoryboardNo] );
						m_goTxtStaffTitle.SetActive( true );
					}

					if( m_iStoryboardNo != 2 )
					{
						m_goTxtStaffTitle.SetActive( true );
					}
					else
					{
						m_goTxtStaffTitle.SetActive( false );
					}

					// On storyboard 2 the name label is the header, placed higher at y = 40 with
					// no talk window. Elsewhere it sits at y = −186 over the window.
					oCommon.SetUILabelText( m_goTxtStaffName, m_dicStrStaffName[m_iStoryboardNo] );
					if( m_iStoryboardNo == 2 )
					{
						m_goWindow.SetActive( false );
						oCommon.SetObjectPos( m_goTxtStaffName, 0f, 40.0f );
					}
					else
					{
						m_goWindow.SetActive( true );
						oCommon.SetObjectPos( m_goTxtStaffName, 0f, -186.0f );
					}
					m_goTxtStaffName.SetActive( true );

					// With bLoop true, the first DO pass runs in this same frame.
					changeState( m_iStoryboardNo, STATE.DO, true );
					break;

				case STATE.DO :

					float col;
					// During fade-in, col rises linearly from 0 to 1 across the 0.5 s window and
					// scales RGB from black to full colour. On 15 the name label fades its alpha
					// instead, because the images behind it were never darkened by 9.
					if( oCommon.IsTimerBetween( m_fTimerSec, m_fStartSec, m_fFadeInEndSec ) )
					{
						col = oCommon.GetPercent( m_fTimerSec, m_fStartSec, m_fFadeInEndSec, oCommon.ACCEL.NONE );
						if( m_iStoryboardNo != 2 && m_iStoryboardNo != 15 )
						{
							oCommon.SetUITextureColor( m_goBGLand, col, col, col, 1.0f );
							oCommon.SetUITextureColor( m_goBGSky, col, col, col, 1.0f );
							oCommon.SetUITextureColor( m_goCharacter, col, col, col, 1.0f );
							oCommon.SetUI2DSpriteColor( m_goWindow, col, col, col, 1.0f );
							oCommon.SetUILabelColor( m_goTxtStaffTitle, col, col, col, 1.0f );
						}
						
						if( m_iStoryboardNo != 15 )
						{
							oCommon.SetUILabelColor( m_goTxtStaffName, col, col, col, 1.0f );
						}
						else
						{
							oCommon.SetUILabelColor( m_goTxtStaffName, 1.0f, 1.0f, 1.0f, col );
						}
					}
					else if( oCommon.IsTimerBetween( m_fTimerSec, m_fFadeInEndSec, m_fFadeOutStartSec ) )
					{
						if( m_iStoryboardNo != 2 && m_iStoryboardNo != 15 )
						{
							oCommon.SetUITextureColor( m_goBGLand, 1.0f, 1.0f, 1.0f, 1.0f );
							oCommon.SetUITextureColor( m_goBGSky, 1.0f, 1.0f, 1.0f, 1.0f );
							oCommon.SetUITextureColor( m_goCharacter, 1.0f, 1.0f, 1.0f, 1.0f );
							oCommon.SetUILabelColor( m_goTxtStaffName, 1.0f, 1.0f, 1.0f, 1.0f );
							oCommon.SetUI2DSpriteColor( m_goWindow, 1.0f, 1.0f, 1.0f, 1.0f );
							oCommon.SetUILabelColor( m_goTxtStaffTitle, 1.0f, 1.0f, 1.0f, 1.0f );
						}
						oCommon.SetUILabelColor( m_goTxtStaffName, 1.0f, 1.0f, 1.0f, 1.0f );
					}
					else if( oCommon.IsTimerBetween( m_fTimerSec, m_fFadeOutStartSec, m_fEndSec ) )
					{
						// Fade-out mirrors fade-in with 1 − col. Storyboard 9 leaves its images
						// and title undimmed and fades only the name's alpha, so the picture
						// carries straight into 15.
						col = oCommon.GetPercent( m_fTimerSec, m_fFadeOutStartSec, m_fEndSec, oCommon.ACCEL.NONE );
						if( m_iStoryboardNo != 2 && m_iStoryboardNo != 9 )
						{
							oCommon.SetUITextureColor( m_goBGLand, 1.0f - col, 1.0f - col, 1.0f - col, 1.0f );
							oCommon.SetUITextureColor( m_goBGSky, 1.0f - col, 1.0f - col, 1.0f - col, 1.0f );
							oCommon.SetUITextureColor( m_goCharacter, 1.0f - col, 1.0f - col, 1.0f - col, 1.0f );
							oCommon.SetUI2DSpriteColor( m_goWindow, 1.0f - col, 1.0f - col, 1.0f - col, 1.0f );
							oCommon.SetUILabelColor( m_goTxtStaffTitle, 1.0f - col, 1.0f - col, 1.0f - col, 1.0f );
						}
						
						if( m_iStoryboardNo != 9 )
						{
							oCommon.SetUILabelColor( m_goTxtStaffName, 1.0f - col, 1.0f - col, 1.0f - col, 1.0f );
						}
						else
						{
							oCommon.SetUILabelColor( m_goTxtStaffName, 1.0f, 1.0f, 1.0f, 1.0f - col );
						}
					}
					else if( oCommon.IsTimerBetween( m_fTimerSec, m_fEndSec ) )
					{
						// Once past the end time, objects are hidden, except that 9 leaves the
						// images, window and title active for 15 to reuse.
						if( m_iStoryboardNo != 2 && m_iStoryboardNo != 9 )
						{
							m_goBGLand.SetActive( false );
							m_goBGSky.SetActive( false );
							m_goCharacter.SetActive( false );
							m_goWindow.SetActive( false );
							m_goTxtStaffTitle.SetActive( false );
						}
						m_goTxtStaffName.SetActive( false );

						// Storyboard 9 detours to 15, 15 returns to 10, and every other storyboard
						// steps by one, so 13 + 1 reaches the closing case 14.
						switch( m_iStoryboardNo )
						{
						case 9 :
							changeState( 15, STATE.INIT, false );
							break;

						case 15 :
							changeState( 10, STATE.INIT, false );
							break;

						default :
							changeState( m_iStoryboardNo + 1, STATE.INIT, false );
							break;
						}
					}
					break;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Sets storyboard and state together. bLoop true handles the new state in the current frame,
	/// while false defers it to the next Update.
	/// </summary>
	private void changeState( int iStoryboardNo, STATE eState, bool bLoop )
	{
		m_iStoryboardNo = iStoryboardNo;
		m_eState        = eState;
		m_bLoop         = bLoop;
	}
}
