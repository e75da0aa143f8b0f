/*
 * Plays the opening story as a state machine driven each frame, kept in static fields. A
 * storyboard number chooses the step, and a STATE value chooses the phase within it. Init finds
 * the UI objects, hides them, and fills the text table keyed by storyboard*10 + line. Update then
 * runs storyboards 1 (wait for sounds), 2 (background fade-in with BGM) and 3 (window slide). It
 * continues through text pages 4, 6, 7 and 8, the character slide 5, executives 11 and 12, and
 * fade-out 9. Finally storyboard 10 loads the next scene. The order is 1, 2, 3, 4, 5, 6, 11, 7,
 * 12, 8, 9, 10, and changeState is the only way Update's switch moves between steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrologueScene : MonoBehaviour
{
	/// <summary>
	/// INIT sets the timings once and moves to DO, which animates. BUTTON_WAITING and
	/// TEXT_DISAPPEARING are used only by the text pages.
	/// </summary>
	public enum STATE : int {
		INIT = 0		,
		DO				,
		BUTTON_WAITING	,
		TEXT_DISAPPEARING,
	}
	/// <summary>
	/// Loaded by storyboard 10 once the fade-out has finished.
	/// </summary>
	public const string m_strNextScene = "GameMain";

	public static STATE m_eState;
	/// <summary>
	/// Starts at 0, a case that does nothing; Init moves it to 1 in the same Start call.
	/// </summary>
	public static int	m_iStoryboardNo;
	/// <summary>
	/// Key of the line on show, for example 62 is the third line of storyboard 6.
	/// </summary>
	public static int	m_iTextNo;
	/// <summary>
	/// When changeState sets this, Update runs the switch again in the same frame, so the new
	/// step's INIT takes effect at once instead of one frame later.
	/// </summary>
	public static bool m_bLoop;

	/// <summary>
	/// Timings in seconds, measured on m_fTimerSec, which Update advances by Time.deltaTime.
	/// </summary>
	public static float	m_fStartSec;
	public static float m_fTextFadeInEndSec;
	public static float	m_fEndSec;
	public static float	m_fTimerSec;

	public static GameObject	m_goBG;
	public static GameObject	m_goZenmaroids;
	public static GameObject	m_goCharacterBase;
	public static GameObject	m_goCharacter1;
	public static GameObject	m_goCharacter2;
	public static GameObject	m_goWindow;
	public static GameObject	m_goLabel;
	public static GameObject	m_goExecutives;
	public static GameObject	m_goExecutivesBack;
	public static Dictionary<int, string> m_dicTextList;
	public static GameObject	m_goProgressIndicator;

	/// <summary>
	/// Keeps storyboard 1 from moving on until the BGM and the button sound have loaded.
	/// </summary>
	public static bool m_bSoundLoadDone;

	private void Start()
	{
		m_iStoryboardNo = 0;
		Init();
		StartCoroutine (LoadSounds ());
	}

	/// <summary>
	/// _ManagerCore.Start comes before the loads. The BGM and the button sound then load one after
	/// the other.
	/// </summary>
	IEnumerator LoadSounds(){
		m_bSoundLoadDone = false;
		_ManagerCore.Start ();
		yield return StartCoroutine(ManagerBGM.Load(DataBGM.content.b09_op_ed));
		yield return StartCoroutine(ManagerSFX.Load(DataSFX.content.s01_btn));
		m_bSoundLoadDone = true;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Init() {
		GameObject	goUIRoot2D;
		goUIRoot2D = oCommon.Find("/UI Root (2D)");
		m_goBG				= oCommon.FindChild(goUIRoot2D,			"BgImage");
		m_goZenmaroids		= oCommon.FindChild(goUIRoot2D,			"Zenmaroids");
		m_goCharacterBase	= oCommon.FindChild(goUIRoot2D,			"Character");
		m_goCharacter1		= oCommon.FindChild(m_goCharacterBase,	"Phase1");
		m_goCharacter2		= oCommon.FindChild(m_goCharacterBase,	"Phase2");
		m_goWindow			= oCommon.FindChild(goUIRoot2D,			"Talk");
		m_goLabel			= oCommon.FindChild(m_goWindow,			"Label");
		// Gaps between keys end each storyboard's lines: the failed lookup of the next key in
		// TEXT_DISAPPEARING is what moves the story to the next step.
		m_dicTextList		= new Dictionary<int, string>();
		m_dicTextList.Add(40, "[FFFF00]ゼンマロイド[-]。\nそれは、機械仕掛けの操り人形。");
		m_dicTextList.Add(41, "ここ[FFFF00]「ねじまき学園」[-]は、\nその操り手を育てる学校だ。");
		m_dicTextList.Add(60, "ボクの名前は[FFFF00]「七色ヒカル」[-]。\nナマケものの成績劣等生。");
		m_dicTextList.Add(61, "サボってばかりいるせいで、\nテストは全科目赤点…。\nこのままじゃ[FFFF00]留年[-]間違いナシ。");
		m_dicTextList.Add(62, "でもある日、生徒会長の[FFFF00]姉さん[-]から\n一件のメールが届いたんだ。");
		m_dicTextList.Add(63, "「ヒカル。[FFFF00]「特別進級テスト」[-]を受けなさい」");
		m_dicTextList.Add(70, "テストの内容はとってもシンプル。\n学園最深部の[FFFF00]生徒会室[-]に辿り着けば[FFFF00]合格[-]。\n無条件で進級を認めてくれるんだって。");
		m_dicTextList.Add(71, "ただし、\n[FFFF00]生徒会[-]と彼らに率いられた多数の[FFFF00]ゼンマロイド[-]が\nそれを[FFFF00]妨害[-]する…。");
		m_dicTextList.Add(80, "ボクはメールを読み終えると、\nすぐに教室を飛び出した。");
		m_dicTextList.Add(81, "留年回避の大チャンス！\nやるしかないよね！");
		m_goProgressIndicator	= oCommon.FindChild(m_goWindow,		"ProgressIndicator");
		m_goExecutives			= oCommon.FindChild(goUIRoot2D,		"Executives");
		m_goExecutivesBack		= oCommon.FindChild(m_goExecutives,	"Back");

		// Every story object starts hidden; each storyboard switches on the ones it shows.
		m_goBG.SetActive(false);
		m_goZenmaroids.SetActive(false);
		m_goCharacter1.SetActive(false);
		m_goCharacter2.SetActive(false);
		m_goWindow.SetActive(false);
		m_goProgressIndicator.SetActive(false);
		m_goExecutives.SetActive(false);
		m_goExecutivesBack.SetActive(false);
		m_fTimerSec				= 0.0f;
		m_iTextNo				= 0;

		changeState(1, STATE.INIT, true);
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		// The while loop repeats only when a changeState call in this pass asked for it with bLoop
		// true.
		m_bLoop = true;
		m_fTimerSec += Time.deltaTime;
		while(m_bLoop){
			m_bLoop = false;
			switch (m_iStoryboardNo) {
			/// <summary>
			/// 0
			/// </summary>
			case 0:
				break;

			/// <summary>
			/// 1
			/// </summary>
			case 1:
				switch (m_eState) {
				case STATE.INIT:
					// Holds for at least one second and then until loading is done, whichever
					// comes later.
					m_fStartSec = m_fTimerSec;
					m_fEndSec = m_fTimerSec + 1.0f;
					changeState(1, STATE.DO, true);
					break;

				case STATE.DO:
					if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec, m_fEndSec)) {
					} else if (oCommon.IsTimerBetween(m_fTimerSec, m_fEndSec) && m_bSoundLoadDone) {
						changeState(2, STATE.INIT, false);
					}
					break;
				}
				break;

			/// <summary>
			/// 2.Background
			/// </summary>
			case 2:
				switch (m_eState) {
				case STATE.INIT:
					// BGMを再生
					ManagerBGM.Play(DataBGM.content.b09_op_ed);

					// Fades the background and the characters up from black to full colour over
					// one second, and starts the BGM.
					m_fStartSec = m_fTimerSec;
					m_fEndSec = m_fTimerSec + 1.0f;
					m_goBG.SetActive(true);
					m_goZenmaroids.SetActive(true);
					changeState(2, STATE.DO, true);
					break;

				case STATE.DO:
					if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec, m_fEndSec)) {
						float fPercent;
						fPercent = oCommon.GetPercent(m_fTimerSec, m_fStartSec, m_fEndSec, oCommon.ACCEL.NONE, 0);
						oCommon.SetUI2DSpriteColor(m_goBG,			fPercent, fPercent, fPercent, 1.0f);
						oCommon.SetUI2DSpriteColor(m_goZenmaroids,	fPercent, fPercent, fPercent, 1.0f);
					} else if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec)) {
						// Sets full colour at the end, since the last animated frame may stop
						// short of 1.
						oCommon.SetUI2DSpriteColor(m_goBG,			1.0f, 1.0f, 1.0f, 1.0f);
						oCommon.SetUI2DSpriteColor(m_goZenmaroids,	1.0f, 1.0f, 1.0f, 1.0f);
						changeState(3, STATE.INIT, false);
					}
					break;
				}
				break;

			/// <summary>
			/// 3.Text Window
			/// </summary>
			case 3:
				switch (m_eState) {
				case STATE.INIT:
					// The window slide starts one second after this step and lasts 0.25 seconds,
					// from y -433 to -213, while the backdrop dims from full to half brightness.
					m_fStartSec = m_fTimerSec + 1.0f;
					m_fEndSec = m_fTimerSec + 1.25f;
					changeState(3, STATE.DO, true);
					break;

				case STATE.DO:
					if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec, m_fEndSec)) {
						float fPercent;
						// Activated only once the delayed slide window begins, so the window stays
						// hidden for the first second.
						m_goWindow.SetActive(true);
						fPercent = oCommon.GetPercent(m_fTimerSec, m_fStartSec, m_fEndSec, oCommon.ACCEL.REDUCE, 2);
						oCommon.MoveObject(m_goWindow, fPercent, 0.0f, -433.0f, 0.0f, -213.0f);
						oCommon.SetUI2DSpriteColor(m_goBG, 1.0f - fPercent * 0.5f, 1.0f - fPercent * 0.5f, 1.0f - fPercent * 0.5f, 1.0f);
					} else if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec)) {
						// Sets the end position and the half-dimmed background exactly, whatever
						// the last frame's percentage was.
						oCommon.SetObjectPos(m_goWindow, 0.0f, -213.0f);
						oCommon.SetUI2DSpriteColor(m_goBG, 0.5f, 0.5f, 0.5f, 1.0f);
						changeState(4, STATE.INIT, false);
					}
					break;
				}
				break;

			/// <summary>
			/// 4
			/// 6
			/// 7
			/// 8
			/// 
			/// 6以降はひとまとめ処理判定で回そう
			/// </summary>
			case 4:
			// Shared handler for the text pages. Each line fades in for 0.25 s, the progress
			// indicator shows from 0.25 to 0.75 s, and then the page waits for a click.
			case 6:
			case 7:
			case 8:
				switch (m_eState) {
				case STATE.INIT:
					m_fStartSec = m_fTimerSec;
					m_fTextFadeInEndSec = m_fTimerSec + 0.25f;
					m_fEndSec = m_fTimerSec + 0.75f;
					m_goLabel.SetActive(true);

					// On entering a new storyboard, the carried-over key points to another page,
					// so it restarts at that page's first line: leaving 41 for storyboard 6 gives
					// 60. Within a page the advanced key is kept.
					if(m_iTextNo / 10 != m_iStoryboardNo)
					{
						m_iTextNo = m_iStoryboardNo * 10;
					}
					oCommon.SetUILabelText(m_goLabel, m_dicTextList[m_iTextNo]);
					changeState(m_iStoryboardNo, STATE.DO, true);
					break;

				case STATE.DO:
					if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec, m_fTextFadeInEndSec)) {
						float fPercent;
						fPercent = oCommon.GetPercent(m_fTimerSec, m_fStartSec, m_fTextFadeInEndSec, oCommon.ACCEL.NONE, 0);
						oCommon.SetUILabelColor(m_goLabel, 1.0f, 1.0f, 1.0f, fPercent);
					} else if (oCommon.IsTimerBetween(m_fTimerSec, m_fTextFadeInEndSec, m_fEndSec)) {
						oCommon.SetUILabelColor(m_goLabel, 1.0f, 1.0f, 1.0f, 1.0f);
						m_goProgressIndicator.SetActive(true);
					} else if (oCommon.IsTimerBetween(m_fTimerSec, m_fEndSec)) {
						// Set directly without changeState, so the click check starts on the next
						// frame.
						m_eState = STATE.BUTTON_WAITING;
					}
					break;

				case STATE.BUTTON_WAITING:
					// A release of the left button anywhere on screen advances the text.
					if (Input.GetMouseButtonUp (0)) {
						ManagerSFX.Play (DataSFX.content.s01_btn);
						m_fStartSec = m_fTimerSec;
						m_fEndSec = m_fTimerSec + 0.25f;
						m_goProgressIndicator.SetActive (false);
						changeState (m_iStoryboardNo, STATE.TEXT_DISAPPEARING, false);
					}
					break;

				case STATE.TEXT_DISAPPEARING:

					if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec, m_fEndSec)) {
						float fPercent;
						fPercent = oCommon.GetPercent(m_fTimerSec, m_fStartSec, m_fEndSec, oCommon.ACCEL.NONE, 0);
						oCommon.SetUILabelColor(m_goLabel, 1.0f, 1.0f, 1.0f, 1.0f - fPercent);
					} else if (oCommon.IsTimerBetween(m_fTimerSec, m_fEndSec)) {
						oCommon.SetUILabelColor(m_goLabel, 1.0f, 1.0f, 1.0f, 0.0f);
						// The lookup throws when the next key is missing, which means the page has
						// no more lines.
						try {
							string strNextText = m_dicTextList[(m_iTextNo + 1)];
						} catch(System.Exception) {
							// Pages 6 and 7 branch to the executives steps 11 and 12. Pages 4 and
							// 8 go on to storyboards 5 and 9.
							switch (m_iStoryboardNo) { // NOTE:dicList取得してexceptionになったとき(つまりダイアログ終了)、実行される処理
							case 6:
								changeState(11, STATE.INIT, false);
								break;
							case 7:
								changeState(12, STATE.INIT, false);
								break;
							default:
								changeState(m_iStoryboardNo + 1, STATE.INIT, false);
								break;
							}
							// Leaves the state switch so the increment and the restart below are
							// skipped.
							break;
						}
						// Moves to the next line of the same page and runs INIT again on the next
						// frame.
						++m_iTextNo;
						changeState(m_iStoryboardNo, STATE.INIT, false);
					}
					break;
				}
				break;

			/// <summary>
			/// 5.stand in
			/// </summary>
			case 5:
				switch (m_eState) {
				case STATE.INIT:
					// Dims the characters behind to half, then slides the character group in from
					// x 640 to 0 over 0.5 s.
					m_fStartSec = m_fTimerSec;
					m_fEndSec = m_fTimerSec + 0.5f;
					oCommon.SetUI2DSpriteColor(m_goZenmaroids, 0.5f, 0.5f, 0.5f, 1.0f);
					m_goCharacter1.SetActive(true);
					changeState(m_iStoryboardNo, STATE.DO, true);
					break;

				case STATE.DO:
					if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec, m_fEndSec)) {
						float fPercent;
						fPercent = oCommon.GetPercent(m_fTimerSec, m_fStartSec, m_fEndSec, oCommon.ACCEL.REDUCE, 4);
						oCommon.MoveObject(m_goCharacterBase, fPercent, 640.0f, 0.0f, 0.0f, 0.0f);
					} else if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec)) {
						oCommon.SetObjectPos(m_goCharacterBase, 0.0f, 0.0f);
						changeState(m_iStoryboardNo + 1, STATE.INIT, false);
					}
					break;
				}
				break;

			/// <summary>
			/// 9
			/// </summary>
			case 9:
				switch (m_eState) {
				case STATE.INIT:
					// Over two seconds, fades the background from its half brightness to black,
					// along with the window and the second character. It then hides them, stops
					// the BGM and moves on.
					m_fStartSec = m_fTimerSec;
					m_fEndSec = m_fTimerSec + 2.0f;
					changeState(m_iStoryboardNo, STATE.DO, true);
					break;

				case STATE.DO:
					if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec, m_fEndSec)) {
						float fPercent;
						fPercent = oCommon.GetPercent(m_fTimerSec, m_fStartSec, m_fEndSec, oCommon.ACCEL.NONE, 0);
						oCommon.SetUI2DSpriteColor(m_goBG, (1.0f - fPercent) * 0.5f, (1.0f - fPercent) * 0.5f, (1.0f - fPercent) * 0.5f, 1.0f);
						oCommon.SetUI2DSpriteColor(m_goWindow, (1.0f - fPercent), (1.0f - fPercent), (1.0f - fPercent), 1.0f);
						oCommon.SetUI2DSpriteColor(m_goCharacter2, (1.0f - fPercent), (1.0f - fPercent), (1.0f - fPercent), 1.0f);
					} else if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec)) {
						m_goBG.SetActive(false);
						m_goWindow.SetActive(false);
						m_goCharacter2.SetActive(false);
						ManagerBGM.Stop();
						changeState(m_iStoryboardNo + 1, STATE.INIT, false);
					}
					break;
				}
				break;

			/// <summary>
			/// 10
			/// </summary>
			case 10:
				switch (m_eState) {
				case STATE.INIT:
					// DO does nothing afterwards, so the scene stays put while the level load
					// takes over.
					Application.LoadLevel(m_strNextScene);
					changeState(m_iStoryboardNo, STATE.DO, true);
					break;

				case STATE.DO:
					break;
				}
				break;

			/// <summary>
			/// 11.Executives :「待て、七色ヒカル」
			/// </summary>
			case 11:
				switch (m_eState) {
				case STATE.INIT:
					// Fades in the executives and their black backing over 0.25 s, then returns to
					// text page 7.
					m_fStartSec = m_fTimerSec;
					m_fEndSec = m_fTimerSec + 0.25f;
					m_goExecutives.SetActive(true);
					m_goExecutivesBack.SetActive(true);
					changeState(m_iStoryboardNo, STATE.DO, true);
					break;

				case STATE.DO:
					if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec, m_fEndSec)) {
						float fPercent;
						fPercent = oCommon.GetPercent(m_fTimerSec, m_fStartSec, m_fEndSec, oCommon.ACCEL.NONE, 0);
						oCommon.SetUI2DSpriteColor(m_goExecutives, 1.0f, 1.0f, 1.0f, fPercent);
						oCommon.SetUI2DSpriteColor(m_goExecutivesBack, 0.0f, 0.0f, 0.0f, fPercent);
					} else if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec)) {
						oCommon.SetUI2DSpriteColor(m_goExecutives, 1.0f, 1.0f, 1.0f, 1.0f);
						oCommon.SetUI2DSpriteColor(m_goExecutivesBack, 0.0f, 0.0f, 0.0f, 1.0f);
						changeState(7, STATE.INIT, false);
					}
					break;
				}
				break;

			/// <summary>
			/// 12.Executives disappear
			/// </summary>
			case 12:
				switch (m_eState) {
				case STATE.INIT:
					// Swaps the first character pose for the second, fades the executives out over
					// 0.25 s, then goes to text page 8.
					m_fStartSec = m_fTimerSec;
					m_fEndSec = m_fTimerSec + 0.25f;
					m_goZenmaroids.SetActive(false);
					m_goCharacter1.SetActive(false);
					m_goCharacter2.SetActive(true);
					changeState(m_iStoryboardNo, STATE.DO, true);
					break;

				case STATE.DO:
					if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec, m_fEndSec)) {
						float fPercent;
						fPercent = oCommon.GetPercent(m_fTimerSec, m_fStartSec, m_fEndSec, oCommon.ACCEL.NONE, 0);
						oCommon.SetUI2DSpriteColor(m_goExecutives, 1.0f, 1.0f, 1.0f, 1.0f - fPercent);
						oCommon.SetUI2DSpriteColor(m_goExecutivesBack, 0.0f, 0.0f, 0.0f, 1.0f - fPercent);
					} else if (oCommon.IsTimerBetween(m_fTimerSec, m_fStartSec)) {
						m_goExecutives.SetActive(false);
						m_goExecutivesBack.SetActive(false);
						changeState(8, STATE.INIT, false);
					}
					break;
				}
				break;
			}
		}
	}

	/// <summary>
	/// ステートを切り替える
	/// </summary>
	/// <param name="iStoryboardNo">I storyboard no.</param>
	/// <param name="eState">E state.</param>
	/// <param name="bLoop">If set to <c>true</c> b loop.</param>
	private void changeState(int iStoryboardNo, STATE eState, bool bLoop) {
		// Every change of storyboard or phase goes through here. bLoop true runs the new state in
		// the same frame, and false waits for the next one.
		m_iStoryboardNo	= iStoryboardNo;
		m_eState		= eState;
		m_bLoop			= bLoop;
	}
}
