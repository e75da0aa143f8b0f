/*
 * Runs the player's arm-selection phase of a quest turn, and also picks the enemy side's arms and
 * targets. Do is a per-frame state machine: it slides the 3×3 arm bar in, may run the tutorial,
 * waits in SELECT_ARM while the button handlers edit QuestCommon.m_sSelectedArm, then slides the
 * bar out and returns NEXT. The handlers reach Do only through the shared statics m_eState and
 * m_bBtnStartClicked. InitPlayer resets m_eState to BAR_APPEAR_INIT and allocates the button-state
 * arrays the handlers index, so it has to run before the bar is shown. Each button's look comes
 * from its ARM_BTN state in m_sArmBtnState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestSelectArm
{
	/// <summary>
	/// Steps of the Do state machine. Each *_INIT state runs once to set up timers or objects and
	/// then moves on, most of them with looping on so the next state also runs in the same frame.
	/// </summary>
	public enum STATE:int
	{
		BAR_APPEAR_INIT = 0,
		BAR_APPEAR = 1,
		TUTORIAL_BEFORE_SELECT_ARM_INIT = 2,
		TUTORIAL_BEFORE_SELECT_ARM = 3,
		SELECT_ARM = 4,
		SHOW_MISS_INIT = 5,
		SHOW_MISS = 6,
		TUTORIAL_AFTER_LONGTAP_INIT = 7,
		TUTORIAL_AFTER_LONGTAP = 8,
		BAR_DISAPPEAR_INIT = 9,
		BAR_DISAPPEAR = 10,
		SHOW_ARM_SKILL_INIT = 11,
		SHOW_ARM_SKILL = 12,
		SHOW_ARM_STATE_END = 13
	}

	/// <summary>
	/// Per-button selection state. It picks the sprite and the overlays in SetArmBtnState and is
	/// read back by EnableArmBtn, IsRestArmBtn and BtnArmSingleClicked.
	/// </summary>
	public enum ARM_BTN:int
	{
		NOT_SELECTED = 0,
		NUMBER = 1,
		RELOAD = 2,
		NO_BULLET = 3,
		FREEZE = 4
	}
	/// <summary>
	/// Stored state of one arm button. strSpriteName keeps the weapon sprite so it can be restored
	/// after RELOAD swaps in another image, and iArmOrder is the number drawn on the used overlay.
	/// </summary>
	public struct ARM_BTN_STATE
	{
		public string strSpriteName { get; set; }
		public ARM_BTN eArmBtn { get; set; }
		public int iArmOrder { get; set; }
	}
	/// <summary>
	/// One recorded click, as a unit order and an arm index. Both are -1 when the slot is empty.
	/// </summary>
	struct ARM_BTN_DOUBLECLICK_CHECKER
	{
		public int iZenmaroidOrder;
		public int iArmIdx;
	};
	/// <summary>
	/// Result of IsContinuable: yes lets selection go on, no stops it, and miss stops it through
	/// the SHOW_MISS animation.
	/// </summary>
	enum SELECT_WEAPON_CONTINUABLE:int
	{
		no = 0,
		yes = 1,
		miss = 2
	}
	
	/// <summary>
	/// Horizontal distance, in local units, that the arm bar slides in from and out to, relative to
	/// QuestObj.posArms.
	/// </summary>
	private static float BAR_MOVE_LEN = (float)716;
	/// <summary>
	/// Length in seconds of each bar slide; the appear and the disappear windows are both this
	/// long.
	/// </summary>
	public static float BAR_MOVE_SEC = 0.2f;
	
	public static STATE m_eState;
	
	/// <summary>
	/// Indexed [unit order, arm index], 3×3. It is allocated lazily in SetArmBtnAll, and every
	/// method that reads eArmBtn relies on that having run.
	/// </summary>
	public static ARM_BTN_STATE[ , ] m_sArmBtnState = null;
	/// <summary>
	/// Two-slot history of arm clicks. Slot 0 holds the first or the newest click, as
	/// SetArmBtnDoubleClickCehcker fills it.
	/// </summary>
	private static ARM_BTN_DOUBLECLICK_CHECKER[] m_sArmBtnDoubleClickCehcker = null;

	/// <summary>
	/// Start and end of the bar slide window. The appear and disappear slides share these fields,
	/// so only one slide can be active at a time.
	/// </summary>
	public  static float m_fBarMoveStartSec;
	public  static float m_fBarMoveEndSec;
	/// <summary>
	/// Sight slide window set by BtnSightClicked. A negative start means no slide is pending, and
	/// MoveSight then does nothing.
	/// </summary>
	private static float m_fSightMoveStartSec;
	private static float m_fSightMoveEndSec;
	/// <summary>
	/// Half-second window for the miss shake, set in SHOW_MISS_INIT.
	/// </summary>
	private static float m_fShowMissStartSec;
	private static float m_fShowMissEndSec;
	
	/// <summary>
	/// Timing and start position for the tutorial's skill-window slide in TUTORIAL_AFTER_LONGTAP.
	/// The Done flag makes the end step run once and also gates the dark-area click in
	/// SkillNameAndDetailDarkClicked.
	/// </summary>
	public static float       m_fTutorialSkillWindowMoveStartSec;
	public static float       m_fTutorialSkillWindowMoveEndSec;
	public static Vector2     m_posTutorialSkillWindow;
	public static bool        m_bTutorialSkillWindowMoveEndDone;
	/// <summary>
	/// Set by BtnStartClicked and read in SELECT_ARM to begin the bar exit. Within the code here it
	/// is cleared only in InitPlayer.
	/// </summary>
	private static bool       m_bBtnStartClicked = false;
	/// <summary>
	/// Enemy unit order the sight currently points at, and the order it is sliding from. Both index
	/// QuestObj.posSight.
	/// </summary>
	private static int        m_iSightOrder = 0;
	private static int        m_iSightOrderPrev = 0;
	
	/// <summary>
	/// Number of arms chosen while in SELECT_LIMITBREAK_ARM, capped at 8 by BtnArmSingleClicked.
	/// InitPlayer uses it to drop those entries again.
	/// </summary>
	public static int         m_iArmBtnSelectedCountInLimitBreak = 0;
	
	/// <summary>
	/// When set during a Do pass, the while loop handles the new m_eState in the same frame.
	/// ChangeState writes it.
	/// </summary>
	private static bool       m_bLoop;
	/// <summary>
	/// Result kept from QuestShowArmSkill.Do so SHOW_ARM_STATE_END can act on it one pass later.
	/// </summary>
	private static Q_GAME_STATE_RET m_eSkillRet;
	
	/// <summary>
	/// Copied from AppearBar_Init. When false, AppearBar_Do leaves the buttons disabled at the end
	/// of the slide.
	/// </summary>
	public static bool m_bAutoEnableBtns;
	
	// Called by QuestInit.cs
	public static void InitPlayer()
	{
		// Rebuilds the graphics and the ARM_BTN states first; this also allocates m_sArmBtnState,
		// which the later steps depend on.
		SetArmBtnAll();
		// The checker array is created once and then only cleared, so click history never carries
		// over between turns.
		if (m_sArmBtnDoubleClickCehcker == null)
		{
			m_sArmBtnDoubleClickCehcker = new ARM_BTN_DOUBLECLICK_CHECKER[2];
		}
		ClearArmBtnDoubleClickCehcker();
		
		// Set LimitBreakBtn
		if (QuestCommon.IsLimitBreakBtnActivatable())
		{
			QuestCommon.EnableLimitBreakBtn(true);
		}
		else
		{
			QuestCommon.EnableLimitBreakBtn(false);
		}
		
		// Clears any start request left from the previous phase so SELECT_ARM does not leave at
		// once.
		m_bBtnStartClicked = false;
		
		// Set target
		if (QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count == 0)
		{
			// Only when nothing has been picked yet this turn does the player's target get
			// re-chosen and the sight snapped to it; mid-turn re-entry keeps the current sight.
			QuestCommon.m_iTargetZenmaroidIdx[QuestCommon.SIDE_ENEMY] = DicideTargetZenmaroidIdx(QuestCommon.SIDE_ENEMY);
			SetSightOrder(true);
		}
		// A negative start marks the sight slide as idle, so MoveSight does nothing until
		// BtnSightClicked starts one.
		m_fSightMoveStartSec = -1.0f;
		
		// In LimitBreak, erase no.1-no.3
		if (QuestCommon.m_eLBState == QuestCommon.LB_STATE.now)
		{
			// During limit break, the last m_iArmBtnSelectedCountInLimitBreak entries were added
			// in SELECT_LIMITBREAK_ARM. They are removed from the tail and the attack turn count
			// drops by the same amount. For example, with 5 entries and a count of 2, indices 4
			// and 3 go and the attack turn falls by 2.
			for (int i=0; i<m_iArmBtnSelectedCountInLimitBreak; i++)
			{
				Debug.Log("QuestSelectArm.InitPlayer() QuestCommon.m_sSelectedArm["+QuestCommon.SIDE_PLAYER+"].RemoveAt("+(QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count-1)+") i="+i);
				QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].RemoveAt(QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count-1);
			}
			QuestCommon.m_iAttackTurn[QuestCommon.SIDE_PLAYER] -= m_iArmBtnSelectedCountInLimitBreak;
			m_iArmBtnSelectedCountInLimitBreak = 0;
		}
		// QuestShow1WeaponAttack.cs uses this.
		if (QuestCommon.m_iLaunchLevelNow > 0 && (QuestShow1WeaponAttack.m_goNormalAttackIcon == QuestObj.goIconNormalAttackOverCrush))
		{
		}
		else
		{
			// The normal-attack icon is kept only when the launch level is above zero and the icon
			// is the over-crush icon; in every other case it is cleared.
			QuestShow1WeaponAttack.m_goNormalAttackIcon = null;
		}
		// Entry point for Do: the next call starts the bar slide-in.
		m_eState = STATE.BAR_APPEAR_INIT;
	}

	// Called by QuestInit.cs
	public static void InitEnemy()
	{
		// reload
		List<int> iAliveZenmaroidList = QuestCommon.GetAliveList(QuestCommon.SIDE_ENEMY, true, QuestCommon.CHECK_ORDER.REGULAR);
		// Tries the largest same-colour combo first: 3 arms, then 2, then 1. It stops at the first
		// combo size for which any colour can supply exactly that many usable arms.
		for (int iComboNum=3;iComboNum>=1;iComboNum--)
		{
			List<List<QuestCommon.SELECTED_ARM>> sSelectedArmList2 = GetSameColorArmsList(QuestCommon.SIDE_ENEMY, iComboNum);
			if (2 <= sSelectedArmList2.Count) {
				// Either branch picks one colour's list at random and uses it as the enemy's
				// selection. The chosen arms each lose one bullet. If no colour has even one
				// usable arm, the previous enemy selection stays unchanged.
				int iTargetNo = UnityEngine.Random.Range(0,sSelectedArmList2.Count);
				QuestCommon.m_sSelectedArm[QuestCommon.SIDE_ENEMY] = sSelectedArmList2[iTargetNo];
				for (int iSelectedNo = 0; iSelectedNo < QuestCommon.m_sSelectedArm[QuestCommon.SIDE_ENEMY].Count; iSelectedNo++) {
					Q_ZENMAROID_ARM sZenmaroidArm = QuestCommon.GetZenmaroidArm(QuestCommon.SIDE_ENEMY,
					                                                            QuestCommon.m_sSelectedArm[QuestCommon.SIDE_ENEMY][iSelectedNo].iZenmaroidIdx,
					                                                            QuestCommon.m_sSelectedArm[QuestCommon.SIDE_ENEMY][iSelectedNo].iArmIdx);
					sZenmaroidArm.bullets_now--;
				}
				break;
			} else if (1 <= sSelectedArmList2.Count) {
				int iTargetNo = UnityEngine.Random.Range(0,sSelectedArmList2.Count);
				QuestCommon.m_sSelectedArm[QuestCommon.SIDE_ENEMY] = sSelectedArmList2[iTargetNo];
				for (int iSelectedNo = 0; iSelectedNo < QuestCommon.m_sSelectedArm[QuestCommon.SIDE_ENEMY].Count; iSelectedNo++) {
					Q_ZENMAROID_ARM sZenmaroidArm = QuestCommon.GetZenmaroidArm(QuestCommon.SIDE_ENEMY,
					                                                            QuestCommon.m_sSelectedArm[QuestCommon.SIDE_ENEMY][iSelectedNo].iZenmaroidIdx,
					                                                            QuestCommon.m_sSelectedArm[QuestCommon.SIDE_ENEMY][iSelectedNo].iArmIdx);
					sZenmaroidArm.bullets_now--;
				}
				break;
			}
		}

		// retarget if target can not shot
		bool bTargetAlive = QuestCommon.IsAlive(QuestCommon.SIDE_PLAYER, QuestCommon.m_iTargetZenmaroidIdx[QuestCommon.SIDE_PLAYER]);
		if (bTargetAlive == false)
		{
			QuestCommon.m_iTargetZenmaroidIdx[QuestCommon.SIDE_PLAYER] = DicideTargetZenmaroidIdx(QuestCommon.SIDE_PLAYER);
		}
					
		// Set NormalAttackIcon
		QuestShow1WeaponAttack.m_goNormalAttackIcon = null;
	}

	// Called by QuestInit.cs
	public static Q_GAME_STATE_RET Do()
	{
		// Stays CONTINUE until the bar has left or a skill result ends the phase.
		Q_GAME_STATE_RET eRet = Q_GAME_STATE_RET.CONTINUE;
		Q_GAME_STATE_RET eSubRet;
		
		// updates always
		float lerp = QuestCommon.m_fTimerSec - (int)QuestCommon.m_fTimerSec;
		if (lerp < 0.5f)
		{
			lerp *= 2f;
		}
		else
		{
			lerp = 1f - (lerp - 0.5f)*2f;
		}
		for (int i=0;i<3;i++)
		{
			for (int j=0;j<3;j++)
			{
				if (QuestObj.goBtnSkillFlashArm[i,j].activeSelf)
				{
					// Only flash sprites that SetSkillFlashAll has turned on get their alpha
					// animated.
					oCommon.SetUISpriteColor(QuestObj.goBtnSkillFlashArm[i,j], 1f,1f,1f,lerp);
				}
			}
		}
		
		// Runs the switch repeatedly within one frame while a state asks to loop through
		// ChangeState(..., true); with plain ChangeState the new state waits for the next frame.
		m_bLoop = true;
		while (m_bLoop)
		{
			m_bLoop = false;
			switch (m_eState)
			{
				case STATE.BAR_APPEAR_INIT:
					AppearBar_Init(true);
					ChangeState(STATE.BAR_APPEAR, true); // looping call
					break;
				// Waits for AppearBar_Do to finish the slide, then hands over to the tutorial
				// check.
				case STATE.BAR_APPEAR:
					eSubRet = AppearBar_Do();
					if (eSubRet == Q_GAME_STATE_RET.NEXT)
					{
						ChangeState(STATE.TUTORIAL_BEFORE_SELECT_ARM_INIT);
					}
					break;
				case STATE.TUTORIAL_BEFORE_SELECT_ARM_INIT:
					// QuestTutorial.Init returns CONTINUE when a tutorial step must play first,
					// and NEXT when there is none.
					eSubRet = QuestTutorial.Init();
					switch (eSubRet)
					{
						case Q_GAME_STATE_RET.CONTINUE:
							ChangeState(STATE.TUTORIAL_BEFORE_SELECT_ARM);
							break;
						case Q_GAME_STATE_RET.NEXT:
							// No tutorial. Do state without update.
							ChangeState(STATE.SELECT_ARM);
							break;
					}
					break;
				case STATE.TUTORIAL_BEFORE_SELECT_ARM:
					eSubRet = QuestTutorial.Do();
					if (eSubRet == Q_GAME_STATE_RET.NEXT)
					{
						ChangeState(STATE.SELECT_ARM);
					}
					break;
				case STATE.SELECT_ARM:
					// The transition is taken on the frame after the start request; MoveSight
					// still runs so a sight slide keeps moving while the bar prepares to leave.
					if (m_bBtnStartClicked)
					{
						ChangeState(STATE.BAR_DISAPPEAR_INIT);
					}
					MoveSight();
					break;
				case STATE.SHOW_MISS_INIT:
					// The miss marker is placed on the button of the last selected arm, the one
					// whose colour broke the chain in IsContinuable.
					QuestCommon.SELECTED_ARM sSelectedArm = QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER][QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count-1];
					QuestObj.goArmMiss.transform.position =  QuestObj.goBtnArm[QuestCommon.GetZenmaroidOrderFromIdx(
																	      QuestCommon.SIDE_PLAYER,
																	      sSelectedArm.iZenmaroidIdx),
														        	      sSelectedArm.iArmIdx].transform.position;
					QuestObj.goArmMiss.SetActive(true);
					m_fShowMissStartSec = QuestCommon.m_fTimerSec;
					m_fShowMissEndSec = QuestCommon.m_fTimerSec + 0.5f;
					MoveSight();
					ManagerSFX.Play(DataSFX.content.s37_glassBreakStart); // StartSFX when active = true.
					ChangeState(STATE.SHOW_MISS);
					break;
				case STATE.SHOW_MISS:
					if (QuestTimer.IsBetween(m_fShowMissStartSec, m_fShowMissEndSec))
					{
						lerp = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fShowMissStartSec, m_fShowMissEndSec, oCommon.ACCEL.NONE, 0);

						// The shake amplitude shrinks linearly from 10 to 0 over the half second.
						// For example, at lerp 0.5 the offsets are -5 and +5.
						int offset1 = -(int)((1f-lerp)*10);
						int offset2 = +(int)((1f-lerp)*10);
						QuestShowShake.Do(QuestObj.goArmMiss, offset1,offset2,offset1,offset2);

					}
					else if (QuestTimer.IsBetween(m_fShowMissEndSec))
					{
						// After the shake, it returns to SELECT_ARM and files a start request.
						// BtnStartClicked accepts it because m_eState is SELECT_ARM by then, so
						// the next frame begins the bar exit.
						QuestShowShake.End(QuestObj.goArmMiss);
						ChangeState(STATE.SELECT_ARM);
						BtnStartClicked();
					}
					MoveSight();
					break;
				case STATE.TUTORIAL_AFTER_LONGTAP_INIT:
					// The skill window waits half a second, then slides for one second by +400 x
					// and +200 y from where it was opened.
					m_fTutorialSkillWindowMoveStartSec = QuestCommon.m_fTimerSec + 0.5f;
					m_fTutorialSkillWindowMoveEndSec = QuestCommon.m_fTimerSec + 0.5f + 1.0f;
					m_posTutorialSkillWindow = QuestObj.goSkillNoticeBase.transform.localPosition;
					m_bTutorialSkillWindowMoveEndDone = false;
					ChangeState(STATE.TUTORIAL_AFTER_LONGTAP, true);
					break;
				case STATE.TUTORIAL_AFTER_LONGTAP:
					if (QuestTimer.IsBetween(m_fTutorialSkillWindowMoveStartSec, m_fTutorialSkillWindowMoveEndSec))
					{
						lerp = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fTutorialSkillWindowMoveStartSec, m_fTutorialSkillWindowMoveEndSec, oCommon.ACCEL.REDUCE, 1);
						oCommon.MoveObject(QuestObj.goSkillNoticeBase, lerp, m_posTutorialSkillWindow.x, m_posTutorialSkillWindow.y, m_posTutorialSkillWindow.x + 400, m_posTutorialSkillWindow.y + 200);
					}
					else if (QuestTimer.IsBetween(m_fTutorialSkillWindowMoveEndSec))
					{
						// The Done flag makes the thumb setup and tutorial Init run once, on the
						// first frame past the slide; after that only QuestTutorial.Do runs until
						// it reports NEXT.
						if (m_bTutorialSkillWindowMoveEndDone == false)
						{
							m_bTutorialSkillWindowMoveEndDone = true;
							QuestTutorial.InitThumb(QuestTutorial.THUMB_STATE.March2Skill);
							QuestTutorial.Init();
						}
					}
					if (m_bTutorialSkillWindowMoveEndDone)
					{
						eSubRet = QuestTutorial.Do();
						if (eSubRet == Q_GAME_STATE_RET.NEXT)
						{
							ChangeState(STATE.SELECT_ARM);
						}
					}
					break;
				case STATE.BAR_DISAPPEAR_INIT:
					// The limit-break button is switched off before the bar leaves, so it cannot
					// be pressed during the exit slide.
					QuestCommon.EnableLimitBreakBtn(false);
					DisappearBar_Init();
					ChangeState(STATE.BAR_DISAPPEAR, true);
					break;
				case STATE.BAR_DISAPPEAR:
					eSubRet = DisappearBar_Do();
					if (eSubRet == Q_GAME_STATE_RET.NEXT)
					{
						// NEXT is returned only once the slide-out has finished and the bar is
						// hidden.
						eRet = Q_GAME_STATE_RET.NEXT;
					}
					break;
				case STATE.SHOW_ARM_SKILL_INIT:
					// Entered from ExecuteArmSkill. The return value of Init is not used, and
					// SHOW_ARM_SKILL runs in the same frame.
					eSubRet = QuestShowArmSkill.Init();
					ChangeState(STATE.SHOW_ARM_SKILL, true);
					break;
				case STATE.SHOW_ARM_SKILL:
					m_eSkillRet = QuestShowArmSkill.Do();
					if (m_eSkillRet != Q_GAME_STATE_RET.CONTINUE)
					{
						ChangeState(STATE.SHOW_ARM_STATE_END);
					}
					break;
				case STATE.SHOW_ARM_STATE_END:
					switch (m_eSkillRet)
					{
						case Q_GAME_STATE_RET.NEXT:
							// When the skill was fired during the player's own selection, the
							// phase returns to SELECT_ARM with the selection list and start flag
							// untouched. Otherwise the phase ends with NEXT.
							if (QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_ARM_PLAYER)
							{
								// 味方の攻撃準備中にスキルを打てます。スキル発動後も味方の攻撃準備が継続されます
								ChangeState(STATE.SELECT_ARM, false);
							}
							else
							{
								eRet = Q_GAME_STATE_RET.NEXT;
							}
							break;
						case Q_GAME_STATE_RET.WIN:
						case Q_GAME_STATE_RET.LOSE:
						case Q_GAME_STATE_RET.SELECT_ARM_END:
							// Win, lose and end-of-selection results from the skill are passed
							// straight up to the caller.
							eRet = m_eSkillRet;
							break;
					}
					break;
			}
		}

		// Any result other than CONTINUE turns off the arm-button particle, since the selection
		// screen is being left.
		if (eRet != Q_GAME_STATE_RET.CONTINUE)
		{
			QuestFX.Activate(QuestFX.goArmBtnParticle, false);
		}
		return eRet;
	}

	public static void ChangeState(STATE eState)
	{
		ChangeState(eState, false);
	}
	
	/// <summary>
	/// Sets the next state. bLoop true makes the while loop in Do run that state in the same frame,
	/// false leaves it for the next call.
	/// </summary>
	public static void ChangeState(STATE eState, bool bLoop)
	{
		m_eState = eState;
		m_bLoop = bLoop; 
	}

	/// <summary>
	/// Slides the sight from posSight[m_iSightOrderPrev] to posSight[m_iSightOrder] during the
	/// sight window, with REDUCE easing. When that window is not current and the single-argument
	/// IsBetween check on m_fBarMoveEndSec passes, it snaps the sight to its target and marks the
	/// slide idle by setting the start to -1.
	/// </summary>
	static void MoveSight()
	{
		if (m_fSightMoveStartSec >= 0)
		{
			if (QuestTimer.IsBetween(m_fSightMoveStartSec, m_fSightMoveEndSec))
			{
				float lerp = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fSightMoveStartSec, m_fSightMoveEndSec, oCommon.ACCEL.REDUCE, 1);
				oCommon.MoveObject(QuestObj.goSight, lerp, QuestObj.posSight[m_iSightOrderPrev].x, QuestObj.posSight[m_iSightOrderPrev].y, QuestObj.posSight[m_iSightOrder].x, QuestObj.posSight[m_iSightOrder].y);
			}
			else if (QuestTimer.IsBetween(m_fBarMoveEndSec))
			{
				oCommon.SetObjectPos(QuestObj.goSight, QuestObj.posSight[m_iSightOrder].x, QuestObj.posSight[m_iSightOrder].y);
				m_fSightMoveStartSec = -1;
			}
		}
	}
	
	/// <summary>
	/// iTargetSide is the side being aimed at; the result is a unit index on that side, or -1. For
	/// SIDE_ENEMY this is the player's target. The current target is kept while alive; otherwise it
	/// takes the first or the last alive enemy, depending on QuestData.initial_target. For
	/// SIDE_PLAYER this is the enemy's target: index 0 during a tutorial, a fixed order from
	/// QuestDebug when set, and otherwise the aiming strategy with a 30 percent aim chance.
	/// </summary>
	public static int DicideTargetZenmaroidIdx(int iTargetSide)
	{
		int iRet = -1;
		if (iTargetSide == QuestCommon.SIDE_ENEMY)
		{
			bool bTargetAlive = false;
			int  iTargetZenmaroidIdx = QuestCommon.m_iTargetZenmaroidIdx[QuestCommon.SIDE_ENEMY];
			bTargetAlive = QuestCommon.IsAlive(QuestCommon.SIDE_ENEMY, iTargetZenmaroidIdx);
			
			if (bTargetAlive)
			{
				iRet = iTargetZenmaroidIdx;
			}
			else
			{
				List<int> iZenmaroidList = QuestCommon.GetAliveList(QuestCommon.SIDE_ENEMY, true, QuestCommon.CHECK_ORDER.REGULAR);
				if (iZenmaroidList.Count > 0)
				{
					if (QuestData.initial_target == 0)
					{
						iRet = iZenmaroidList[0];
					}
					else
					{
						iRet = iZenmaroidList[iZenmaroidList.Count-1];
					}
				}
			}
		}
		else
		{
			int iTargetZenmaroidIdx;
			
			if (QuestTutorial.IsAvailable())
			{
				iTargetZenmaroidIdx = 0;
			}
			else
			{
				if (QuestDebug.enemyTargetOrder == -1)
				{
					// Use TargetingStrategy
					iTargetZenmaroidIdx = GetEnemyTargetByAimingStrategy(30.0f);
				}
				else
				{
					iTargetZenmaroidIdx = QuestCommon.GetZenmaroidIdxFromOrder(QuestCommon.SIDE_PLAYER,
													 							   QuestDebug.enemyTargetOrder);
				}
			}
			iRet = iTargetZenmaroidIdx;
		}
		return iRet;
	}

	/// <summary>
	/// Remembers the old sight order and maps the player's current target index to its order. When
	/// bSetPos is true and the order is not -1, it snaps the sight there without a slide.
	/// </summary>
	public static void SetSightOrder(bool bSetPos)
	{
		m_iSightOrderPrev = m_iSightOrder;
		m_iSightOrder = QuestCommon.GetZenmaroidOrderFromIdx(QuestCommon.SIDE_ENEMY,
															 QuestCommon.m_iTargetZenmaroidIdx[QuestCommon.SIDE_ENEMY]);
		if (bSetPos)
		{
			if (m_iSightOrder != -1)
			{
				oCommon.SetObjectPos(QuestObj.goSight, QuestObj.posSight[m_iSightOrder].x, QuestObj.posSight[m_iSightOrder].y);
			}
		}
	}


	/// <summary>
	/// Disables all arm buttons, the start button and the skill flashes, hides the sight, then
	/// opens a BAR_MOVE_SEC window from the current timer. AppearBar_Do must be called after this,
	/// on later frames.
	/// </summary>
	public static void AppearBar_Init(bool bAutoEnableBtns)
	{
		m_bAutoEnableBtns = bAutoEnableBtns;
		EnableArmBtnAll(false, false);
		QuestCommon.EnableBtn(QuestObj.goBtnStart, false);
		SetSkillFlashAll(false);
		QuestObj.goSight.SetActive(false);
		
		m_fBarMoveStartSec = QuestCommon.m_fTimerSec;
		m_fBarMoveEndSec = m_fBarMoveStartSec + BAR_MOVE_SEC;
	}
	
	/// <summary>
	/// Slides QuestObj.goArms from posArms.x + 716 back to posArms.x with REDUCE easing. After the
	/// window it snaps the bar into place, enables the buttons if auto-enable was requested, shows
	/// the dark layer when the launch level is above zero, and returns NEXT.
	/// </summary>
	public static Q_GAME_STATE_RET AppearBar_Do()
	{
		Q_GAME_STATE_RET eRet = Q_GAME_STATE_RET.CONTINUE;

		if (QuestTimer.IsBetween(m_fBarMoveStartSec, m_fBarMoveEndSec))
		{
			QuestObj.goArms.SetActive(true);
			float lerp = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fBarMoveStartSec, m_fBarMoveEndSec, oCommon.ACCEL.REDUCE, 1);
			oCommon.MoveObject(QuestObj.goArms, lerp, QuestObj.posArms.x + BAR_MOVE_LEN, QuestObj.posArms.y, QuestObj.posArms.x, QuestObj.posArms.y);
		}
		else if (QuestTimer.IsBetween(m_fBarMoveEndSec))
		{
			oCommon.SetObjectPos(QuestObj.goArms, QuestObj.posArms.x, QuestObj.posArms.y);
			if (m_bAutoEnableBtns)
			{
				AppearBar_End();
			}
			if (QuestCommon.m_iLaunchLevelNow > 0)
			{
				QuestObj.goArmDark.SetActive(true);
			}
			eRet = Q_GAME_STATE_RET.NEXT;
		}
		return eRet;
	}

	/// <summary>
	/// Enables all arm buttons (each still subject to EnableArmBtnAll's bullet and finish-shot
	/// rules), the start button and the skill flashes, and hides the particle. The sight is shown
	/// only when no arm has been picked yet this turn.
	/// </summary>
	public static void AppearBar_End()
	{
		EnableArmBtnAll(true, false);
		QuestCommon.EnableBtn(QuestObj.goBtnStart, true);
		SetSkillFlashAll(true);
		QuestFX.goArmBtnParticle.SetActive(false);
		if (QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count == 0)
		{
			QuestObj.goSight.SetActive(true);
			oCommon.SetObjectPos(QuestObj.goSight, QuestObj.posSight[m_iSightOrder].x, QuestObj.posSight[m_iSightOrder].y);
		}
	}
	
	/// <summary>
	/// Mirror of AppearBar_Init for the exit: it disables all controls, hides the sight, reopens
	/// the shared bar window and removes the dark layer when the launch level is above zero.
	/// </summary>
	public static void DisappearBar_Init()
	{
		EnableArmBtnAll(false, false);
		QuestCommon.EnableBtn(QuestObj.goBtnStart, false);
		SetSkillFlashAll(false);
		QuestObj.goSight.SetActive(false);
		
		m_fBarMoveStartSec = QuestCommon.m_fTimerSec;
		m_fBarMoveEndSec = m_fBarMoveStartSec + BAR_MOVE_SEC;
		
		if (QuestCommon.m_iLaunchLevelNow > 0)
		{
			QuestObj.goArmDark.SetActive(false);
		}
	}
	
	/// <summary>
	/// Slides the bar from posArms.x out to posArms.x + 716 with GAIN easing. When done it hides
	/// the miss marker and the bar and returns NEXT.
	/// </summary>
	public static Q_GAME_STATE_RET DisappearBar_Do()
	{
		Q_GAME_STATE_RET eRet = Q_GAME_STATE_RET.CONTINUE;
		if (QuestTimer.IsBetween(m_fBarMoveStartSec, m_fBarMoveEndSec))
		{
			float lerp = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fBarMoveStartSec, m_fBarMoveEndSec, oCommon.ACCEL.GAIN, 1);
			oCommon.MoveObject(QuestObj.goArms, lerp, QuestObj.posArms.x, QuestObj.posArms.y, QuestObj.posArms.x + BAR_MOVE_LEN, QuestObj.posArms.y);
		}
		else if (QuestTimer.IsBetween(m_fBarMoveEndSec))
		{
			oCommon.SetObjectPos(QuestObj.goArms, QuestObj.posArms.x + BAR_MOVE_LEN, QuestObj.posArms.y);
			QuestObj.goArmMiss.SetActive(false);
			QuestObj.goArms.SetActive(false);
			eRet = Q_GAME_STATE_RET.NEXT;
		}
		return eRet;
	}

	// -----
	
	public static void SetArmBtnGraphicAll()
	{
		// Fixed 3×3 grid: three unit orders, three arms each. Slots whose order maps to no unit,
		// or to a dead one, keep their old sprite and label.
		for (int iZenmaroidOrder=0; iZenmaroidOrder<3; iZenmaroidOrder++)
		{
			for (int iArmIdx=0; iArmIdx<3; iArmIdx++)
			{
				QuestObj.goBtnUsedArm[iZenmaroidOrder,iArmIdx].SetActive(false);
				
				int iZenmaroidIdx = QuestCommon.GetZenmaroidIdxFromOrder(QuestCommon.SIDE_PLAYER, iZenmaroidOrder);
				if (iZenmaroidIdx != -1 && QuestCommon.IsAlive(QuestCommon.SIDE_PLAYER, iZenmaroidIdx))
				{
					// Sprite name is built as btn_weapon_<colour code>_<arm type>.
					// InitArmBtnStateAll later reads it back as the button's restore sprite.
					string strSpriteName = "btn_weapon_" + QuestData.heroes[iZenmaroidIdx].arms[iArmIdx].color_code + "_" + QuestData.heroes[iZenmaroidIdx].arms[iArmIdx].type;
					SetArmBtnSprite(QuestObj.goBtnArm[iZenmaroidOrder,iArmIdx], strSpriteName);
					
					string debugStr = "" + QuestData.heroes[iZenmaroidIdx].arms[iArmIdx].attack+"x" +QuestData.heroes[iZenmaroidIdx].arms[iArmIdx].shots+"/☆"+QuestData.heroes[iZenmaroidIdx].arms[iArmIdx].rarity_no;
					QuestObj.uilabelArmDebugHitNum[iZenmaroidOrder,iArmIdx].text = debugStr;
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the sprite and all four UIButton state sprites to the same name, so hovering, pressing
	/// or disabling the button never swaps its image.
	/// </summary>
	public static void SetArmBtnSprite(GameObject objArmBtn, string strSpriteName)
	{
		oCommon.SetUISprite(objArmBtn, strSpriteName);
		UIButton uiBtn = objArmBtn.GetComponent<UIButton>();
		uiBtn.normalSprite = strSpriteName;
		uiBtn.hoverSprite = strSpriteName;
		uiBtn.pressedSprite = strSpriteName;
		uiBtn.disabledSprite = strSpriteName;
	}

	/// <summary>
	/// Returns how many arms picked since the last launched turn share a colour with the arm just
	/// before them: 0 when none are picked, and otherwise 1 plus each adjacent equal pair. For
	/// example, with no launched turns and colours red, red, red, the loop covers i = 1 and 2, both
	/// match, and the result is 3. BtnArmSingleClicked compares this with 3.
	/// </summary>
	private static int GetSameColorArmPressedTimes()
	{
		int i;
		int iLatestTurnNo = -1;
		if (QuestCommon.m_iLaunchedAttackTurnList.Count > 0)
		{
			iLatestTurnNo = QuestCommon.m_iLaunchedAttackTurnList[QuestCommon.m_iLaunchedAttackTurnList.Count-1]; // 最後の配列要素を得る方法！！！
		}

		int iCount;
		if (GetArmPressedTimes() == 0)
		{
			iCount = 0;
		}
		else
		{
			iCount = 1;
			// Starts two past the last launched turn, so the first comparison is between the
			// second and the first arm picked after that launch.
			for (i=iLatestTurnNo+2;i<QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count;i++)
			{
				Q_COLOR_CODE e1 = QuestCommon.GetZenmaroidArm_ByAttackTurn(QuestCommon.SIDE_PLAYER, i).color_code;
				Q_COLOR_CODE e2 = QuestCommon.GetZenmaroidArm_ByAttackTurn(QuestCommon.SIDE_PLAYER, i-1).color_code;
				if (e1 == e2)
				{
					iCount++;
				}
			}
		}
		return iCount;
	}
	/// <summary>
	/// Number of arms picked since the last launched attack turn. For example, with 5 selected
	/// entries and the last launched turn at index 2, it returns 5 - 2 - 1 = 2; with no launched
	/// turns, all 5 count.
	/// </summary>
	private static int GetArmPressedTimes()
	{
		int iCount = 0;
		int iLatestTurnNo = -1;
		if (QuestCommon.m_iLaunchedAttackTurnList.Count > 0)
		{
			iLatestTurnNo = QuestCommon.m_iLaunchedAttackTurnList[QuestCommon.m_iLaunchedAttackTurnList.Count-1]; // 最後の配列要素を得る方法！！！
		}
		if (iLatestTurnNo != -1)
		{
			iCount = QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count - iLatestTurnNo - 1;
		}
		else
		{
			iCount = QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count;
		}
		return iCount;
	}
	
	/// <summary>
	/// Decides whether the player may keep picking. A null list or 9 picks stops selection. When
	/// the last two picks differ in colour, it returns yes only if the older of the two is a
	/// launched turn, so a new chain starts there; otherwise it returns miss. For example, red then
	/// blue with nothing launched checks turn 0, finds it is not launched, and returns miss.
	/// </summary>
	private static SELECT_WEAPON_CONTINUABLE IsContinuable()
	{
		if (QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER] == null)
		{
			return SELECT_WEAPON_CONTINUABLE.no;
		}
		if (QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count == 9)
		{
			return SELECT_WEAPON_CONTINUABLE.no;
		}
		if (QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count >= 2)
		{
			if (   QuestCommon.GetZenmaroidArm_ByAttackTurn(QuestCommon.SIDE_PLAYER, QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count-1).color_code
			    != QuestCommon.GetZenmaroidArm_ByAttackTurn(QuestCommon.SIDE_PLAYER, QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count-2).color_code)
			{
				if (true == IsJumpedAttackTurn(QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count-2)) // 実はここからは、１ターン巻き戻った次のさらに次！！！！！
				{
					return SELECT_WEAPON_CONTINUABLE.yes;
				}
				else
				{
					return SELECT_WEAPON_CONTINUABLE.miss;
				}
			}
		}
		return SELECT_WEAPON_CONTINUABLE.yes;
	}
	
	/// <summary>
	/// Linear search: true when iAttackTurn appears in QuestCommon.m_iLaunchedAttackTurnList.
	/// </summary>
	private static bool IsJumpedAttackTurn(int iAttackTurn)
	{
		for (int i=0;i<QuestCommon.m_iLaunchedAttackTurnList.Count;i++)
		{
			if (QuestCommon.m_iLaunchedAttackTurnList[i] == iAttackTurn)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Gets the same color arms list.
	/// </summary>
	/// <returns>The same color arms list.</returns>
	/// <param name="iSide">Side to make the list.</param>
	/// <param name="iComboNum">Least arms number. If 2 or more arms match, the least arms number is returned.</param>
	public static List<List<QuestCommon.SELECTED_ARM>> GetSameColorArmsList(int iSide, int iComboNum)
	{
		// Tries every colour code from 0 to 4 and keeps only the lists that have exactly iComboNum
		// arms; the result may be empty, but it is never null.
		List<List<QuestCommon.SELECTED_ARM>> sSelectedArmList = new List<List<QuestCommon.SELECTED_ARM>>();
		for (int iColorCode=0;iColorCode<5;iColorCode++)
		{
			Q_COLOR_CODE eColorCode = (Q_COLOR_CODE)iColorCode;
			List<QuestCommon.SELECTED_ARM> sSelectedArmList2 = GetSameColorArms(iSide, iComboNum, eColorCode);
			if (sSelectedArmList2 != null)
			{
				if (sSelectedArmList2.Count == iComboNum)
				{
					sSelectedArmList.Add(sSelectedArmList2);
				}
			}
		}
		return sSelectedArmList;
	}

	/// <summary>
	/// Gets the same color arms list.
	/// </summary>
	/// <returns>The same color arms list.</returns>
	/// <param name="iSide">Side to get the list.</param>
	/// <param name="iComboNum">Least arms number. If 2 or more arms match, the least arms number is returned.</param>
	/// <param name="eColor">Color to match.</param>
	public static List<QuestCommon.SELECTED_ARM> GetSameColorArms(int iSide, int iComboNum, Q_COLOR_CODE eColor)
	{
		string strDebug;
		
		List<QuestCommon.SELECTED_ARM> sSelectedArmList = new List<QuestCommon.SELECTED_ARM>();

		// Only alive units in regular order are scanned, and within each unit all three arm slots
		// are checked.
		List<int> iAliveZenmaroidList = QuestCommon.GetAliveList(iSide, true, QuestCommon.CHECK_ORDER.REGULAR);
		for (int iZenmaroidOrder=0; iZenmaroidOrder<iAliveZenmaroidList.Count; iZenmaroidOrder++)
		{
			int iZenmaroidIdx = iAliveZenmaroidList[iZenmaroidOrder];
			for (int iArmSeq=0; iArmSeq<2+1; iArmSeq++)
			{
				QuestCommon.SELECTED_ARM sSelectedArm = new QuestCommon.SELECTED_ARM();
				sSelectedArm.iZenmaroidIdx = iZenmaroidIdx;
				sSelectedArm.iArmIdx = iArmSeq;
				Q_ZENMAROID_ARM sZenmaroidArm = QuestCommon.GetZenmaroidArm(iSide, sSelectedArm.iZenmaroidIdx, sSelectedArm.iArmIdx);
				// An arm qualifies when it has the requested colour, at least one bullet, and is
				// not frozen by a skill.
				if ((sZenmaroidArm.color_code == eColor)
				    && sZenmaroidArm.bullets_now >= 1
				    && false == QuestSkill.IsArmFreeze(iSide, sSelectedArm.iZenmaroidIdx, sSelectedArm.iArmIdx))
				{
					if (sSelectedArmList.Count == 0)
					{
						sSelectedArmList.Add(sSelectedArm);
					}
					else
					{
						bool bInserted = false;
						// Insertion sort by shots, highest first, limited to the first iComboNum
						// positions. An arm with shots equal to an existing one goes before it.
						// For example, with iComboNum 2 and shots 3, 5, 4 arriving in that order,
						// the list becomes [3], then [5,3], then [5,4,3].
						for (int i=0;i<sSelectedArmList.Count&&i<iComboNum;i++)
						{
							Q_ZENMAROID_ARM sZenmaroidArm2 = QuestCommon.GetZenmaroidArm(iSide,
								                                                         sSelectedArmList[i].iZenmaroidIdx,
								                                                         sSelectedArmList[i].iArmIdx);
							if (sZenmaroidArm.shots >= sZenmaroidArm2.shots)
							{
								sSelectedArmList.Insert(i, sSelectedArm);
								bInserted = true;
								break;
							}
						}
						// An arm that did not beat any of the first iComboNum entries is appended
						// only while the list is still short; otherwise it is dropped.
						if (bInserted == false && sSelectedArmList.Count < iComboNum)
						{
							sSelectedArmList.Add(sSelectedArm);
						}
					}
				}
			}
		}
		
		// cut list
		for (int i=sSelectedArmList.Count-1;i>=iComboNum;i--)
		{
			sSelectedArmList.RemoveAt(i);
		}
		
		strDebug = "(after reduce:"+sSelectedArmList.Count+")";
		for (int i=0;i<sSelectedArmList.Count;i++)
		{
			Q_ZENMAROID_ARM sZenmaroidArm = QuestCommon.GetZenmaroidArm(iSide,
				                                                        sSelectedArmList[i].iZenmaroidIdx,
				                                                        sSelectedArmList[i].iArmIdx);
			strDebug += "["+i+"] type="+sZenmaroidArm.type+" color="+sZenmaroidArm.color_code+" bullet="+sZenmaroidArm.bullets_now+" shots="+sZenmaroidArm.shots+"\n"; 
		}
		// Returns the list only when exactly iComboNum arms were found; a colour with fewer usable
		// arms gives null.
		if (sSelectedArmList.Count == iComboNum)
		{
			return sSelectedArmList;
		}
		else
		{
			return null;
		}
	}
	/// <summary>
	/// Random.Range(0, 101) on ints yields 0 to 100, so with iAimPercent 30 the values 0 to 29 (30
	/// of 101 outcomes) use the stage's aiming strategy. The rest pick a random alive player unit,
	/// and the result is -1 when none is alive.
	/// </summary>
	static int GetEnemyTargetByAimingStrategy(float iAimPercent)
	{
		int iRand = UnityEngine.Random.Range(0, 101); // 0 - 100
		if (iRand < iAimPercent)
		{
			Debug.Log("QuestSelectArm.GetEnemyTargetByAimingStrategy("+iAimPercent+") iAimRand="+iRand+" dicide by AimingStratege!");
			return GetEnemyTargetByAimingStrategy();
		}
		else
		{
			List<int> iZenmaroidList = QuestCommon.GetAliveList(QuestCommon.SIDE_PLAYER, true, QuestCommon.CHECK_ORDER.REGULAR);
			if (iZenmaroidList.Count > 0)
			{
				int iNo = UnityEngine.Random.Range(0, iZenmaroidList.Count);
				Debug.Log("QuestSelectArm.GetEnemyTargetByAimingStrategy("+iAimPercent+") iAimRand="+iRand+" dicide by random! iTargetRand="+iZenmaroidList[iNo]);
				return iZenmaroidList[iNo];
			}
			return -1;
		}
	}

	/// <summary>
	/// Gets the enemy target.
	/// </summary>
	/// <returns>The enemy target.</returns>
	static int GetEnemyTargetByAimingStrategy()
	{
		// Chooses the enemy's target among alive player units by the stage's aiming strategy. Ties
		// in a strategy are collected in iTargetList and one is drawn at random. It returns -1
		// when no player unit is alive.
		int i,j,iRand;
		List<int> iTargetList = new List<int>();

		List<int> iZenmaroidList = QuestCommon.GetAliveList(QuestCommon.SIDE_PLAYER, true, QuestCommon.CHECK_ORDER.REGULAR);
		if (iZenmaroidList.Count > 0)
		{
			Q_STAGE.AIMING_STRATEGY aiming_strategy = QuestData.stages[QuestCommon.m_iStage].aiming_strategy;
			switch (aiming_strategy)
			{
				// The leader strategy returns index 0 while that unit is alive, else the first alive unit.
				case Q_STAGE.AIMING_STRATEGY.leader:
					return iZenmaroidList.Contains(0) ? 0 : iZenmaroidList[0];
				
				// Lowest _durability_now wins. Each unit is compared with the current head of
				// iTargetList, so every tie collected has that same lowest value.
				case Q_STAGE.AIMING_STRATEGY.easiness:
					iTargetList.Add(iZenmaroidList[0]);
					for (i=1;i<iZenmaroidList.Count;i++)
					{
						int iIdx1 = iZenmaroidList[i];
						Q_ZENMAROID_BODY sZenmaroidBody1 = QuestCommon.GetZenmaroidBody(QuestCommon.SIDE_PLAYER, iIdx1);
						Q_ZENMAROID_BODY sZenmaroidBody2 = QuestCommon.GetZenmaroidBody(QuestCommon.SIDE_PLAYER, iTargetList[0]);
						
						if (sZenmaroidBody1._durability_now < sZenmaroidBody2._durability_now)
						{
							iTargetList.Clear();
							iTargetList.Add(iIdx1);
						}
						else if (sZenmaroidBody1._durability_now == sZenmaroidBody2._durability_now)
						{
							iTargetList.Add(iIdx1);
						}
					}
					iRand = UnityEngine.Random.Range(0, iTargetList.Count);
					return iTargetList[iRand];

				// Highest resilience value from QuestCalcCoef wins, with ties collected the same
				// way as for easiness.
				case Q_STAGE.AIMING_STRATEGY.anti_recover:
					iTargetList.Add(iZenmaroidList[0]);
					for (i=1;i<iZenmaroidList.Count;i++)
					{
						int iIdx1 = iZenmaroidList[i];
						long iRecover1 = QuestCalcCoef.Resilience(QuestCommon.SIDE_PLAYER, iIdx1);
						long iRecover2 = QuestCalcCoef.Resilience(QuestCommon.SIDE_PLAYER, iTargetList[0]);
						
						if (iRecover1 > iRecover2)
						{
							iTargetList.Clear();
							iTargetList.Add(iIdx1);
						}
						else if (iRecover1 == iRecover2)
						{
							iTargetList.Add(iIdx1);
						}
					}
					iRand = UnityEngine.Random.Range(0, iTargetList.Count);
					return iTargetList[iRand];
				
				default:
					// Default strategy: the unit that would deal the most damage to the player's
					// current target wins. The first alive enemy stands in as that target when
					// none is set.
					int iPlayerZenmaroidIdx = QuestCommon.m_iTargetZenmaroidIdx[QuestCommon.SIDE_ENEMY];
					if (iPlayerZenmaroidIdx == -1)
					{
						iPlayerZenmaroidIdx = QuestCommon.GetAliveList(QuestCommon.SIDE_ENEMY, true, QuestCommon.CHECK_ORDER.REGULAR)[0];
					}
					// Starts at -999 so the first unit always replaces it. Each unit's score is
					// the sum over its three arms of QuestCalcCoef.Attack times shots; for
					// example, arms at 100×2, 50×1 and 0×3 score 250.
					long iMaxDamage=-999;
					for (i=0;i<iZenmaroidList.Count;i++)
					{
						int iZenmaroidIdx = iZenmaroidList[i];
						long sTotalDamage = 0;
						for (j=0;j<3;j++)
						{
							Q_ZENMAROID_ARM sZenmaroidArm = QuestCommon.GetZenmaroidArm(QuestCommon.SIDE_PLAYER, iZenmaroidIdx, j);
							long iDamage = QuestCalcCoef.Attack(QuestCommon.SIDE_PLAYER, iZenmaroidIdx, j, false, 1, iPlayerZenmaroidIdx);
							sTotalDamage += iDamage * sZenmaroidArm.shots;
						}
						if (sTotalDamage > iMaxDamage)
						{
							iMaxDamage = sTotalDamage;
							iTargetList.Clear();
							iTargetList.Add(iZenmaroidIdx);
						}
						else if (sTotalDamage == iMaxDamage)
						{
							iTargetList.Add(iZenmaroidIdx);
						}
					}
					iRand = UnityEngine.Random.Range(0, iTargetList.Count);
					return iTargetList[iRand];
			}
		}
		
		return -1;
	}

	public static void SetArmBtnAll()
	{
		int i,k,iBodyOrder;

		// Refreshes the arm bar for the player: it sets the weapon graphics, shows one frame per
		// alive unit with its bullet numbers and face, then resets every button's ARM_BTN state.
		List<int> iAliveZenmaroidList = QuestCommon.GetAliveList(QuestCommon.SIDE_PLAYER, true, QuestCommon.CHECK_ORDER.REGULAR);
		
		// Set Arms graphic
		SetArmBtnGraphicAll();
		
		// Hide all frame
		for (iBodyOrder=0;iBodyOrder<3;iBodyOrder++)
		{
			// All three frames are hidden first, so frames of dead units stay hidden.
			QuestObj.goArmBar[iBodyOrder].SetActive(false);
		}
		
		for (i=0; i<iAliveZenmaroidList.Count; i++)
		{
			int iZenmaroidIdx = iAliveZenmaroidList[i];
			iBodyOrder = QuestCommon.GetZenmaroidOrderFromIdx(QuestCommon.SIDE_PLAYER, iZenmaroidIdx);
			
			// Show frame
			QuestObj.goArmBar[iBodyOrder].SetActive(true);
			
			for (k=0; k<QuestData.heroes[iZenmaroidIdx].arms.Count; k++)
			{
				// Bullets
				if (QuestCommon.m_eLBState != QuestCommon.LB_STATE.now)
				{
					if (QuestData.heroes[iZenmaroidIdx].arms[k].bullets_now != -1)
					{
						QuestUISpriteNumber.Set(QuestObj.goArmBullets[iBodyOrder,k], (int)QuestData.heroes[iZenmaroidIdx].arms[k].bullets_now);
					}
					else
					{
						QuestUISpriteNumber.Set(QuestObj.goArmBullets[iBodyOrder,k], 0);
					}
					QuestObj.goArmBulletsInfinite[iBodyOrder,k].SetActive(false);
				}
				else
				{
					QuestUISpriteNumber.Clear(QuestObj.goArmBullets[iBodyOrder,k]);
					QuestObj.goArmBulletsInfinite[iBodyOrder,k].SetActive(true);
				}
			}
			
			// Set zenmaroid face on ArmsBG.
			UITexture uiTexture = QuestObj.goZenmaroidParts[QuestCommon.SIDE_PLAYER,iZenmaroidIdx,0].GetComponent<UITexture>();
			QuestArmsView sArmsView = QuestObj.goArms.GetComponent<QuestArmsView>();
			sArmsView.SetFace(iBodyOrder, uiTexture.mainTexture);
		}
		
		// Allocated before InitArmBtnStateAll, because SetArmBtnState writes into this array.
		if (m_sArmBtnState == null)
		{
			m_sArmBtnState = new ARM_BTN_STATE[3, 3];
		}
		InitArmBtnStateAll(false);
	}
	
	/// <summary>
	/// Applies one ARM_BTN state to a button: it sets the enable overlay, stores the state and
	/// number, then picks the sprites. EnableArmBtn runs before eArmBtn is written, so its FREEZE
	/// and RELOAD checks read the state the button had before this call.
	/// </summary>
	static void SetArmBtnState(int iZenmaroidOrder, int iArmIdx, bool bEnable, ARM_BTN eArmBtn, int iArmOrder)
	{
		EnableArmBtn(iZenmaroidOrder, iArmIdx, bEnable);
		m_sArmBtnState[iZenmaroidOrder,iArmIdx].eArmBtn = eArmBtn;
		m_sArmBtnState[iZenmaroidOrder,iArmIdx].iArmOrder = iArmOrder;
		switch (eArmBtn)
		{
		case ARM_BTN.NOT_SELECTED:
			// Unselected: the weapon sprite, the normal bullet circle, a full-white infinite
			// marker, and no used-number overlay.
			SetArmBtnSprite(QuestObj.goBtnArm[iZenmaroidOrder,iArmIdx], m_sArmBtnState[iZenmaroidOrder,iArmIdx].strSpriteName);
			oCommon.SetUISprite(QuestObj.goArmBulletsCircle[iZenmaroidOrder,iArmIdx], "circle_for_num");
			oCommon.SetUISpriteColor(QuestObj.goArmBulletsInfinite[iZenmaroidOrder,iArmIdx], 1.0f,1.0f,1.0f,1.0f);
			QuestObj.goBtnUsedArm[iZenmaroidOrder,iArmIdx].SetActive(false);
			break;
		// Selected: the weapon sprite plus the btn_weapon_use_<iArmOrder> overlay showing its pick
		// number, with the infinite marker greyed.
		case ARM_BTN.NUMBER:
			SetArmBtnSprite(QuestObj.goBtnArm[iZenmaroidOrder,iArmIdx], m_sArmBtnState[iZenmaroidOrder,iArmIdx].strSpriteName);
			oCommon.SetUISprite(QuestObj.goArmBulletsCircle[iZenmaroidOrder,iArmIdx], "circle_for_num");
			oCommon.SetUISpriteColor(QuestObj.goArmBulletsInfinite[iZenmaroidOrder,iArmIdx], 0.5f,0.5f,0.5f,1.0f);
			oCommon.SetUISprite(QuestObj.goBtnArm[iZenmaroidOrder,iArmIdx], m_sArmBtnState[iZenmaroidOrder,iArmIdx].strSpriteName);
			oCommon.SetUISprite(QuestObj.goBtnUsedArm[iZenmaroidOrder,iArmIdx], "btn_weapon_use_"+iArmOrder);
			QuestObj.goBtnUsedArm[iZenmaroidOrder,iArmIdx].SetActive(true);
			break;
		// Out of bullets and not picked this turn: the reload sprite replaces the weapon image,
		// and the circle is greyed.
		case ARM_BTN.RELOAD:
			SetArmBtnSprite(QuestObj.goBtnArm[iZenmaroidOrder,iArmIdx], "btn_weapon_reroad");
			oCommon.SetUISprite(QuestObj.goArmBulletsCircle[iZenmaroidOrder,iArmIdx], "circle_for_num_gray");
			oCommon.SetUISpriteColor(QuestObj.goArmBulletsInfinite[iZenmaroidOrder,iArmIdx], 0.5f,0.5f,0.5f,1.0f);
			QuestObj.goBtnUsedArm[iZenmaroidOrder,iArmIdx].SetActive(false);
			break;
		// NO_BULLET and FREEZE also force the unable overlay on, after EnableArmBtn, so these
		// buttons read as disabled whatever bEnable was.
		case ARM_BTN.NO_BULLET:
			SetArmBtnSprite(QuestObj.goBtnArm[iZenmaroidOrder,iArmIdx], m_sArmBtnState[iZenmaroidOrder,iArmIdx].strSpriteName);
			oCommon.SetUISprite(QuestObj.goArmBulletsCircle[iZenmaroidOrder,iArmIdx], "circle_for_num_gray");
			oCommon.SetUISpriteColor(QuestObj.goArmBulletsInfinite[iZenmaroidOrder,iArmIdx], 0.5f,0.5f,0.5f,1.0f);
			QuestObj.goBtnUsedArm[iZenmaroidOrder,iArmIdx].SetActive(false);
			QuestObj.goBtnUnableArm[iZenmaroidOrder,iArmIdx].SetActive(true);
			break;
		default:
			SetArmBtnSprite(QuestObj.goBtnArm[iZenmaroidOrder,iArmIdx], m_sArmBtnState[iZenmaroidOrder,iArmIdx].strSpriteName);
			oCommon.SetUISprite(QuestObj.goArmBulletsCircle[iZenmaroidOrder,iArmIdx], "circle_for_num_gray");
			oCommon.SetUISpriteColor(QuestObj.goArmBulletsInfinite[iZenmaroidOrder,iArmIdx], 0.5f,0.5f,0.5f,1.0f);
			QuestObj.goBtnUsedArm[iZenmaroidOrder,iArmIdx].SetActive(false);
			QuestObj.goBtnUnableArm[iZenmaroidOrder,iArmIdx].SetActive(true);
			break;
		}
		// Every state change refreshes the skill flashes, because picking or returning an arm can
		// change which skills are executable.
		SetSkillFlashAll(true);
	}
	
	/// <summary>
	/// For each alive player unit's three arms, the flash is shown only when bShow is true and
	/// QuestShowArmSkill reports the skill executable. Dead units' flashes are left as they are.
	/// </summary>
	public static void SetSkillFlashAll(bool bShow)
	{
		int i,j;
		
		List<int> iAliveZenmaroidList = QuestCommon.GetAliveList(QuestCommon.SIDE_PLAYER, true, QuestCommon.CHECK_ORDER.REGULAR);
		
		for (i=0; i<iAliveZenmaroidList.Count; i++)
		{
			int iZenmaroidIdx = iAliveZenmaroidList[i];
			int iBodyOrder = QuestCommon.GetZenmaroidOrderFromIdx(QuestCommon.SIDE_PLAYER, iZenmaroidIdx);
			
			for (j=0; j<3; j++)
			{
				if (bShow && QuestShowArmSkill.IsExecutable(QuestCommon.SIDE_PLAYER, iZenmaroidIdx, j))
				{
					QuestObj.goBtnSkillFlashArm[iBodyOrder,j].SetActive(true);
				}
				else
				{
					QuestObj.goBtnSkillFlashArm[iBodyOrder,j].SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Resets the ARM_BTN state of every alive player arm, with bEnable as the enable flag. The
	/// outcome is FREEZE if frozen. Outside limit break it is NOT_SELECTED with bullets left,
	/// NO_BULLET when empty but already in the selection, and RELOAD when empty and not selected.
	/// During limit break every arm is NOT_SELECTED.
	/// </summary>
	public static void InitArmBtnStateAll(bool bEnable)
	{
		int i,j;
		
		List<int> iAliveZenmaroidList = QuestCommon.GetAliveList(QuestCommon.SIDE_PLAYER, true, QuestCommon.CHECK_ORDER.REGULAR);
		
		for (i=0; i<iAliveZenmaroidList.Count; i++)
		{
			int iZenmaroidIdx = iAliveZenmaroidList[i];
			int iBodyOrder = QuestCommon.GetZenmaroidOrderFromIdx(QuestCommon.SIDE_PLAYER, iZenmaroidIdx);
			
			for (j=0; j<3; j++)
			{
				// Records the sprite currently on the button as its restore sprite. This relies on
				// SetArmBtnGraphicAll having just put the weapon sprite back; otherwise a reload
				// sprite could be stored.
				m_sArmBtnState[iBodyOrder,j].strSpriteName = QuestObj.goBtnArm[iBodyOrder,j].GetComponent<UISprite>().spriteName;
				if (QuestSkill.IsArmFreeze(QuestCommon.SIDE_PLAYER, iZenmaroidIdx, j))
				{
					SetArmBtnState(iBodyOrder, j, bEnable, ARM_BTN.FREEZE, 0);
				}
				else if (QuestCommon.m_eLBState != QuestCommon.LB_STATE.now)
				{
					if (QuestData.heroes[iZenmaroidIdx].arms[j].bullets_now > 0)
					{
						SetArmBtnState(iBodyOrder, j, bEnable, ARM_BTN.NOT_SELECTED, 0);
					}
					else
					{
						if (QuestCommon.GetSelectedArm_AttackTurn(QuestCommon.SIDE_PLAYER, iBodyOrder, j, true, true) != -1)
						{
							SetArmBtnState(iBodyOrder, j, bEnable, ARM_BTN.NO_BULLET, 0);
						}
						else
						{
							SetArmBtnState(iBodyOrder, j, bEnable, ARM_BTN.RELOAD, 0);
						}
					}
				}
				else
				{
					SetArmBtnState(iBodyOrder, j, bEnable, ARM_BTN.NOT_SELECTED, 0);
				}
			}
		}
	}

	/// <summary>
	/// The unable overlay is the source of truth for IsArmBtnEnable. Enabling hides it except for
	/// FREEZE. Disabling shows it except for RELOAD, and greys the infinite marker.
	/// </summary>
	public static void EnableArmBtn(int iZenmaroidOrder, int iArmIdx, bool bEnable)
	{
		if (bEnable == true)
		{
			oCommon.SetUISpriteColor(QuestObj.goArmBulletsInfinite[iZenmaroidOrder,iArmIdx], 1.0f,1.0f,1.0f,1.0f);
			if (m_sArmBtnState[iZenmaroidOrder,iArmIdx].eArmBtn == ARM_BTN.FREEZE)
			{
				QuestObj.goBtnUnableArm[iZenmaroidOrder,iArmIdx].SetActive(true);
			}
			else
			{
				QuestObj.goBtnUnableArm[iZenmaroidOrder,iArmIdx].SetActive(false);
			}
		}
		else
		{
			oCommon.SetUISpriteColor(QuestObj.goArmBulletsInfinite[iZenmaroidOrder,iArmIdx], 0.5f,0.5f,0.5f,1.0f);
			if (m_sArmBtnState[iZenmaroidOrder,iArmIdx].eArmBtn != ARM_BTN.RELOAD)
			{
				QuestObj.goBtnUnableArm[iZenmaroidOrder,iArmIdx].SetActive(true);
			}
			else
			{
				QuestObj.goBtnUnableArm[iZenmaroidOrder,iArmIdx].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// True exactly when the button's unable overlay is inactive.
	/// </summary>
	public static bool IsArmBtnEnable(int iZenmaroidOrder, int iArmIdx)
	{
		if (QuestObj.goBtnUnableArm[iZenmaroidOrder,iArmIdx].activeSelf == false)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Scans the selection for the first arm with shots == 1 and returns its index, or -1. It scans
	/// from index 0 when bCheckFromTurnStart is true, and otherwise from just after the last
	/// launched turn. With no launched turns at all it returns -1 without scanning.
	/// </summary>
	public static int GetFinishShotAttackTurn(bool bCheckFromTurnStart)
	{
		if (QuestCommon.m_iLaunchedAttackTurnList.Count > 0)
		{
			int i;
			int iLatestTurnNo = 0;
			if (bCheckFromTurnStart == false)
			{
				if (QuestCommon.m_iLaunchedAttackTurnList.Count > 0)
				{
					iLatestTurnNo = QuestCommon.m_iLaunchedAttackTurnList[QuestCommon.m_iLaunchedAttackTurnList.Count-1]+1; // 最後の配列要素を得る方法！！！
				}
			}
			for (i=iLatestTurnNo; i<QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count; i++)
			{
				QuestCommon.SELECTED_ARM  sSelectedArm  = QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER][i];
				Q_ZENMAROID_ARM   sZenmaroidArm = QuestCommon.GetZenmaroidArm(QuestCommon.SIDE_PLAYER, sSelectedArm.iZenmaroidIdx, sSelectedArm.iArmIdx);
				// Check "shots" of unfinished weapons
				if (sZenmaroidArm.shots == 1)
				{
					return i;
				}
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Enables or disables the arm buttons of alive player units. With bRestOnly, buttons already
	/// showing a pick number are left alone. Outside limit break, enabling needs bullets left and
	/// no pending shots == 1 arm; during limit break every button is enabled.
	/// </summary>
	public static void EnableArmBtnAll(bool bEnable, bool bRestOnly)
	{
		int i,j;
		List<int> iAliveZenmaroidList = QuestCommon.GetAliveList(QuestCommon.SIDE_PLAYER, true, QuestCommon.CHECK_ORDER.REGULAR);
		
		// Computed once before the loop, so one pending finish-shot arm disables every button
		// being enabled.
		int iFinishShot = GetFinishShotAttackTurn(false);

		for (i=0; i<iAliveZenmaroidList.Count; i++)
		{
			int iZenmaroidIdx = iAliveZenmaroidList[i];
			int iBodyOrder = QuestCommon.GetZenmaroidOrderFromIdx(QuestCommon.SIDE_PLAYER, iZenmaroidIdx);
			
			for (j=0; j<3; j++)
			{
				if (bRestOnly == false || IsRestArmBtn(iBodyOrder, j))
				{
					if (bEnable == true)
					{
						if (QuestCommon.m_eLBState != QuestCommon.LB_STATE.now)
						{
							if (QuestData.heroes[iZenmaroidIdx].arms[j].bullets_now > 0 && iFinishShot == -1)
							{
								EnableArmBtn(iBodyOrder, j, true);
							}
							else
							{
								EnableArmBtn(iBodyOrder, j, false);
							}
						}
						else
						{
							EnableArmBtn(iBodyOrder, j, true);
						}
					}
					else
					{
						EnableArmBtn(iBodyOrder, j, false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A rest button is any button not currently holding a pick number.
	/// </summary>
	public static bool IsRestArmBtn(int iZenmaroidOrder, int iArmIdx)
	{
		if (m_sArmBtnState[iZenmaroidOrder,iArmIdx].eArmBtn != ARM_BTN.NUMBER)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Marks both click slots empty with -1.
	/// </summary>
	public static void ClearArmBtnDoubleClickCehcker()
	{
		for (int i=0;i<2;i++)
		{
			m_sArmBtnDoubleClickCehcker[i].iZenmaroidOrder = -1;
			m_sArmBtnDoubleClickCehcker[i].iArmIdx = -1;
		}
	}
	/// <summary>
	/// Fills slot 0, then slot 1. Once both are full, the old slot 0 moves to slot 1 and the new
	/// click takes slot 0. For example, clicks A, B, C give [A], then [A,B], then [C,A].
	/// </summary>
	public static void SetArmBtnDoubleClickCehcker(int iZenmaroidOrder, int iArmIdx)
	{
		if (m_sArmBtnDoubleClickCehcker[0].iZenmaroidOrder == -1)
		{
			m_sArmBtnDoubleClickCehcker[0].iZenmaroidOrder = iZenmaroidOrder;
			m_sArmBtnDoubleClickCehcker[0].iArmIdx = iArmIdx;
		}
		else if (m_sArmBtnDoubleClickCehcker[1].iZenmaroidOrder == -1)
		{
			m_sArmBtnDoubleClickCehcker[1].iZenmaroidOrder = iZenmaroidOrder;
			m_sArmBtnDoubleClickCehcker[1].iArmIdx = iArmIdx;
		}
		else
		{
			m_sArmBtnDoubleClickCehcker[1].iZenmaroidOrder = m_sArmBtnDoubleClickCehcker[0].iZenmaroidOrder;
			m_sArmBtnDoubleClickCehcker[1].iArmIdx = m_sArmBtnDoubleClickCehcker[0].iArmIdx;
			m_sArmBtnDoubleClickCehcker[0].iZenmaroidOrder = iZenmaroidOrder;
			m_sArmBtnDoubleClickCehcker[0].iArmIdx = iArmIdx;
		}
	}
	/// <summary>
	/// True when both slots hold the same button; an empty slot 0 never matches. The history is
	/// cleared either way, so each pair of clicks is judged only once.
	/// </summary>
	public static bool CheckSameArmBtnDoubleClicked_AndClear()
	{
		bool bRet = false;
		if (m_sArmBtnDoubleClickCehcker[0].iZenmaroidOrder != -1
			    && m_sArmBtnDoubleClickCehcker[0].iZenmaroidOrder == m_sArmBtnDoubleClickCehcker[1].iZenmaroidOrder
			    && m_sArmBtnDoubleClickCehcker[0].iArmIdx         == m_sArmBtnDoubleClickCehcker[1].iArmIdx)
		{
			bRet = true;
		}
		ClearArmBtnDoubleClickCehcker();
		
		return bRet;
	}
	
	/// <summary>
	/// Opens the skill window above the long-pressed arm button. During a tutorial this only
	/// happens in the March2LongTap or March2Ready thumb states.
	/// </summary>
	public static void BtnArmLongPressStart(int iZenmaroidOrder, int iArmIdx)
	{
		if (QuestTutorial.IsAvailable() &&
			QuestTutorial.m_eThumbState != QuestTutorial.THUMB_STATE.March2LongTap &&
			QuestTutorial.m_eThumbState != QuestTutorial.THUMB_STATE.March2Ready)
		{
			return;
		}

		QuestButton.PlayOK();

		int iZenmaroidIdx = QuestCommon.GetZenmaroidIdxFromOrder(QuestCommon.SIDE_PLAYER, iZenmaroidOrder);
		Q_SKILL skill = QuestSkill.Get(QuestCommon.SIDE_PLAYER, iZenmaroidIdx, iArmIdx);
		if (skill != null)
		{
			// SetArm registers this arm as the skill source, so that ExecuteArmSkill and
			// QuestShowArmSkill later act on it. The execute button is enabled only if the skill
			// can fire now.
			bool bExecutable = QuestShowArmSkill.IsExecutable(QuestCommon.SIDE_PLAYER, iZenmaroidIdx, iArmIdx);
			QuestShowArmSkill.SetArm(QuestCommon.SIDE_PLAYER, QuestCommon.GetZenmaroidIdxFromOrder(QuestCommon.SIDE_PLAYER, iZenmaroidOrder), iArmIdx);
			Debug.Log("BtnArmLongPressStart() prepare_count="+skill.prepare_count_now+"/"+skill.prepare_count_max);
			ShowSkillNoticeWindow(skill, bExecutable, true, iZenmaroidOrder, iArmIdx);
		}
		else
		{
			ShowSkillNoticeWindow((Q_SKILL)null, false, true, iZenmaroidOrder, iArmIdx);
		}
	}
	/// <summary>
	/// Closes the skill window when its dark background is clicked. In a tutorial, clicks are
	/// ignored until the window slide has finished, and the next thumb step depends on whether this
	/// is turn 0.
	/// </summary>
	public static void SkillNameAndDetailDarkClicked()
	{
		if (QuestTutorial.IsAvailable())
		{
			if (m_bTutorialSkillWindowMoveEndDone == false)
			{
				return;
			}
			QuestButton.PlayOK();
			ShowSkillNoticeWindow(false);
			QuestTutorial.HideAll();
			if (QuestCommon.m_iTurn == 0)
			{
				QuestTutorial.InitThumb(QuestTutorial.THUMB_STATE.March2Skill2);
			}
			else
			{
				QuestTutorial.InitThumb(QuestTutorial.THUMB_STATE.March2Ready);
			}
		}
		else
		{
			QuestButton.PlayOK();
			ShowSkillNoticeWindow(false);
		}
	}
	
	/// <summary>
	/// Handles a tap on an arm button. An unselected, enabled button is added to the selection; a
	/// numbered button is taken out again. Both happen only while the quest is in player or
	/// limit-break arm selection and Do is in SELECT_ARM.
	/// </summary>
	public static void BtnArmSingleClicked(int iZenmaroidOrder, int iArmIdx)
	{
		int iZenmaroidIdx = QuestCommon.GetZenmaroidIdxFromOrder(QuestCommon.SIDE_PLAYER, iZenmaroidOrder);
		QuestDebug.ShowBodyCoef(QuestCommon.SIDE_PLAYER, iZenmaroidIdx);
		QuestDebug.ShowArmCoef(QuestCommon.SIDE_PLAYER, iZenmaroidIdx, iArmIdx);
		
		// The click is recorded for double-click detection before any state check, so taps in
		// other states also count.
		SetArmBtnDoubleClickCehcker(iZenmaroidOrder, iArmIdx);
		if (QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_ARM_PLAYER ||
		    QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_LIMITBREAK_ARM)
		{
			if (m_eState == STATE.SELECT_ARM)
			{
				SELECT_WEAPON_CONTINUABLE eIsContinuable;
				if (IsArmBtnEnable(iZenmaroidOrder, iArmIdx)
					&& m_sArmBtnState[iZenmaroidOrder,iArmIdx].eArmBtn == ARM_BTN.NOT_SELECTED)
				{
					QuestButton.PlayOK();
					bool bAddArm = false;
					// In normal selection, an arm may be added only while the same-colour count is
					// below 3 and the chain is still continuable. In limit break, up to 8 arms may
					// be added, and the counter is raised at once.
					eIsContinuable = IsContinuable();
					if (QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_ARM_PLAYER
					    && GetSameColorArmPressedTimes() < 3
					    && eIsContinuable == SELECT_WEAPON_CONTINUABLE.yes)
					{
						bAddArm = true;
					}
					else if (QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_LIMITBREAK_ARM
					         && m_iArmBtnSelectedCountInLimitBreak < 8)
					{
						bAddArm = true;
						m_iArmBtnSelectedCountInLimitBreak++;
					}
					if (bAddArm)
					{
						QuestFX.goArmBtnParticle.transform.position = QuestObj.goBtnArm[iZenmaroidOrder,iArmIdx].transform.position;
						QuestFX.Activate(QuestFX.goArmBtnParticle, true);

						QuestCommon.SELECTED_ARM  sSelectedArm;
						sSelectedArm = new QuestCommon.SELECTED_ARM();
						sSelectedArm.iZenmaroidIdx = iZenmaroidIdx;
						sSelectedArm.iArmIdx = iArmIdx;
						QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Add(sSelectedArm);
						// The pick number drawn on the button is the attack-turn value returned by
						// GetSelectedArm_AttackTurn plus one.
						int iArmPressedNo = QuestCommon.GetSelectedArm_AttackTurn(QuestCommon.SIDE_PLAYER,
						                                                    iZenmaroidOrder,
						                                                    iArmIdx,
						                                                    false,
						                                                    false)
						                    + 1;
						Q_ZENMAROID_ARM sZenmaroidArm = QuestCommon.GetZenmaroidArm(QuestCommon.SIDE_PLAYER,
						                                                            sSelectedArm.iZenmaroidIdx,
						                                                            sSelectedArm.iArmIdx);
						// Only normal selection spends a bullet; limit-break picks leave
						// bullets_now unchanged.
						if (QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_ARM_PLAYER)
						{
							sZenmaroidArm.bullets_now--;
						
							QuestUISpriteNumber.Set(QuestObj.goArmBullets[iZenmaroidOrder,iArmIdx],
							                        (int)sZenmaroidArm.bullets_now);
						}
						SetArmBtnState(iZenmaroidOrder, iArmIdx, true, ARM_BTN.NUMBER, iArmPressedNo);
						// At a launch level above zero, picking an arm with shots == 1 locks the
						// remaining buttons and files a start request at once.
						if (QuestCommon.m_iLaunchLevelNow > 0)
						{
							if (sZenmaroidArm.shots == 1)
							{
								EnableArmBtnAll(false, true);
								QuestCommon.EnableLimitBreakBtn(false);
								BtnStartClicked();
							}
						}
						
						// Re-checked after the add. For example, a third red in a row makes the
						// same-colour count 3, and the turn starts. Red then blue with no launched
						// turn gives miss, which goes through SHOW_MISS_INIT first.
						eIsContinuable = IsContinuable();
						if (QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_ARM_PLAYER)
						{
							if (GetSameColorArmPressedTimes() >= 3
						    	|| eIsContinuable != SELECT_WEAPON_CONTINUABLE.yes)
							{
								EnableArmBtnAll(false, true);
								if (eIsContinuable == SELECT_WEAPON_CONTINUABLE.miss)
								{
									// Set directly, without ChangeState, so the next Do pass runs
									// the miss setup.
									m_eState = STATE.SHOW_MISS_INIT;
								}
								else
								{
									BtnStartClicked();
								}
								if (QuestTutorial.IsAvailable())
								{
									QuestTutorial.HideAll();
								}
							}
						}
						else if (QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_LIMITBREAK_ARM
						         && m_iArmBtnSelectedCountInLimitBreak >= 8)
						{
							EnableArmBtnAll(false, true);
							BtnStartClicked();
						}
					}
				}
				else if (m_sArmBtnState[iZenmaroidOrder,iArmIdx].eArmBtn == ARM_BTN.NUMBER)
				{
					QuestButton.PlayOK();
					// Undoing a pick: the arm's entry is removed from the selection by its attack
					// turn, and its bullet is returned, or the limit-break count lowered. The
					// button is then reset, the remaining picks are renumbered, and the unpicked
					// buttons are re-enabled.
					int iSelectedArm_AttackTurn = QuestCommon.GetSelectedArm_AttackTurn(QuestCommon.SIDE_PLAYER,
					                                                              iZenmaroidOrder,
					                                                              iArmIdx,
					                                                              false,
					                                                              true);
					QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].RemoveAt(iSelectedArm_AttackTurn);
					
					Q_ZENMAROID_ARM   sZenmaroidArm = QuestCommon.GetZenmaroidArm(QuestCommon.SIDE_PLAYER, iZenmaroidIdx, iArmIdx);
					if (QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_ARM_PLAYER)
					{
						sZenmaroidArm.bullets_now++;
					
						QuestUISpriteNumber.Set(QuestObj.goArmBullets[iZenmaroidOrder,iArmIdx], (int)sZenmaroidArm.bullets_now);
					}
					else
					{
						m_iArmBtnSelectedCountInLimitBreak--;
					}
					SetArmBtnState(iZenmaroidOrder, iArmIdx, true, ARM_BTN.NOT_SELECTED, 0);
					
					ReOrderArmBtnNumber();
					
					EnableArmBtnAll(true, true);
				}
			}
		}
	}
	
	/// <summary>
	/// Renumbers every pick made after the last launched turn as 1, 2, 3 and so on, in list order,
	/// so the numbers close the gap left by a removed pick.
	/// </summary>
	public static void ReOrderArmBtnNumber()
	{
		int i;
		int iLatestTurnNo = 0;
		if (QuestCommon.m_iLaunchedAttackTurnList.Count > 0)
		{
			iLatestTurnNo = QuestCommon.m_iLaunchedAttackTurnList[QuestCommon.m_iLaunchedAttackTurnList.Count-1]+1; // 最後の配列要素を得る方法！！！
		}
		int iOrderNo = 1;
		for (i=iLatestTurnNo; i<QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count; i++)
		{
			QuestCommon.SELECTED_ARM  sSelectedArm = QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER][i];
			int iBodyOrder = QuestCommon.GetZenmaroidOrderFromIdx(QuestCommon.SIDE_PLAYER, sSelectedArm.iZenmaroidIdx);
			
			SetArmBtnState(iBodyOrder, sSelectedArm.iArmIdx, true, ARM_BTN.NUMBER, iOrderNo);
			iOrderNo++;
		}
	}

	/// <summary>
	/// Starts limit break from normal selection. Every pick made after the last launched turn is
	/// undone, with its bullet refunded, and then the turn is started with the limit-break state
	/// set to btn_pressed.
	/// </summary>
	public static void BtnLimitBreakClicked()
	{
		if (QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_ARM_PLAYER &&
		    m_eState == STATE.SELECT_ARM)
		{
			QuestCommon.EnableLimitBreakBtn(false);

			int iLatestTurnNo = 0;
			if (QuestCommon.m_iLaunchedAttackTurnList.Count > 0)
			{
				iLatestTurnNo = QuestCommon.m_iLaunchedAttackTurnList[QuestCommon.m_iLaunchedAttackTurnList.Count-1]+1; // 最後の配列要素を得る方法！！！
			}
			// Each pass removes the current last entry; i only counts the passes. For example,
			// with 5 entries and the last launched turn at 1, the start is 2 and indices 4, 3 and
			// 2 are removed.
			for (int i=QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count-1; i>=iLatestTurnNo; i--)
			{
				QuestCommon.SELECTED_ARM sSelectedArm = QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER][QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count-1];
				Q_ZENMAROID_ARM sZenmaroidArm = QuestCommon.GetZenmaroidArm(QuestCommon.SIDE_PLAYER, sSelectedArm.iZenmaroidIdx, sSelectedArm.iArmIdx);
				sZenmaroidArm.bullets_now++;
				int iZenmaroidOrder = QuestCommon.GetZenmaroidOrderFromIdx(QuestCommon.SIDE_PLAYER, sSelectedArm.iZenmaroidIdx);
				QuestUISpriteNumber.Set(QuestObj.goArmBullets[iZenmaroidOrder,sSelectedArm.iArmIdx], (int)sZenmaroidArm.bullets_now);
				QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].RemoveAt(QuestCommon.m_sSelectedArm[QuestCommon.SIDE_PLAYER].Count-1);
				
				SetArmBtnState(iZenmaroidOrder, sSelectedArm.iArmIdx, true, ARM_BTN.NOT_SELECTED, 0);
			}
			QuestCommon.m_eLBState = QuestCommon.LB_STATE.btn_pressed;

			BtnStartClicked();
		}
	}

	/// <summary>
	/// Files the start request that SELECT_ARM acts on. It is accepted only during player or
	/// limit-break arm selection, and only while Do is in SELECT_ARM or SHOW_MISS.
	/// </summary>
	public static void BtnStartClicked()
	{
		if (QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_ARM_PLAYER ||
		    QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_LIMITBREAK_ARM)
		{
			if (m_eState == STATE.SELECT_ARM || m_eState == STATE.SHOW_MISS)
			{
				m_bBtnStartClicked = true;
			}
		}
	}
	
	/// <summary>
	/// Retargets the player's sight to a tapped enemy. This is allowed only in SELECT_ARM before
	/// any attack turn has launched this turn, and only onto a living enemy. The sight then slides
	/// there over half a second through MoveSight.
	/// </summary>
	public static void BtnSightClicked(int iZenmaroidIdx)
	{
		if (QuestCommon.m_eQuestState == Q_GAME_STATE.SELECT_ARM_PLAYER &&
		    m_eState == STATE.SELECT_ARM)
		{
			if (QuestCommon.m_iLaunchedAttackTurnList.Count == 0)
			{
				int iZenmaroidOrder = QuestCommon.GetZenmaroidOrderFromIdx(QuestCommon.SIDE_ENEMY, iZenmaroidIdx);
				if (QuestCommon.IsAlive(QuestCommon.SIDE_ENEMY, iZenmaroidIdx))
				{
					// The confirm sound plays only when the target actually changes, but the slide
					// is restarted even for the same target.
					if (m_iSightOrder != iZenmaroidOrder)
					{
						QuestButton.PlayOK();
					}
					m_iSightOrderPrev = m_iSightOrder;
					m_iSightOrder = iZenmaroidOrder;
					QuestCommon.m_iTargetZenmaroidIdx[QuestCommon.SIDE_ENEMY] = QuestCommon.GetZenmaroidIdxFromOrder(QuestCommon.SIDE_ENEMY,m_iSightOrder);
					m_fSightMoveStartSec = QuestCommon.m_fTimerSec;
					m_fSightMoveEndSec = m_fSightMoveStartSec + 0.5f;
					
					// Shows the coefficients of the new target's body and of all three arms
					// through QuestDebug.
					QuestDebug.ShowBodyCoef(QuestCommon.SIDE_ENEMY, iZenmaroidIdx);
					QuestDebug.ShowArmCoef(QuestCommon.SIDE_ENEMY, iZenmaroidIdx, 0);
					QuestDebug.ShowArmCoef(QuestCommon.SIDE_ENEMY, iZenmaroidIdx, 1);
					QuestDebug.ShowArmCoef(QuestCommon.SIDE_ENEMY, iZenmaroidIdx, 2);
				}
			}
		}
	}
	
	public static void ShowSkillNoticeWindow(Q_SKILL skill, bool bShowExecuteBtn, bool bNearToArmBtn, int iNearZenmaroidOrder, int iNearArmIdx)
	{
		// 武器選択ボタンの場合は、そのボタンの上に出す
		if (bNearToArmBtn)
		{
			// Placed at the button's world position first and then moved 280 local units left, so
			// the window sits beside the arm button.
			QuestObj.goSkillNoticeBase.transform.position = QuestObj.goBtnArm[iNearZenmaroidOrder,iNearArmIdx].transform.position;
			QuestObj.goSkillNoticeBase.transform.localPosition = new Vector2(QuestObj.goSkillNoticeBase.transform.localPosition.x-280,
			                                                                 QuestObj.goSkillNoticeBase.transform.localPosition.y);
		}
		// そのほかの場合は、サイトスキルの左に出す
		else
		{
			QuestObj.goSkillNoticeBase.transform.localPosition = QuestObj.posSkillNoticeBase;
		}


		if (skill != null)
		{
			oCommon.SetUILabelText(QuestObj.goSkillNoticeName, skill.skill_name);
			oCommon.SetUILabelText(QuestObj.goSkillNoticeDetail, skill.skill_explain);
			// The execute button is always shown; bShowExecuteBtn only decides whether it is
			// enabled.
			if (bShowExecuteBtn)
			{
				QuestObj.goSkillNoticeExecuteBtn.SetActive(true);
				QuestCommon.EnableBtn(QuestObj.goSkillNoticeExecuteBtn, true);
				QuestObj.goSkillNoticeRestReload.SetActive(true);
			}
			else
			{
				QuestObj.goSkillNoticeExecuteBtn.SetActive(true);
				QuestCommon.EnableBtn(QuestObj.goSkillNoticeExecuteBtn, false);
				QuestObj.goSkillNoticeRestReload.SetActive(true);
			}
			// In the first turn of stage 0 of march -2 during a tutorial, the skill's charge is
			// set to one short of full. This changes the Q_SKILL object itself, not just the text.
			if (QuestTutorial.IsAvailable() &&
				QuestData.march_id == -2 &&
				QuestCommon.m_iStage == 0 &&
				QuestCommon.m_iTurn == 0)
			{
				skill.prepare_count_now = skill.prepare_count_max-1;
			}
			// A full charge shows a fixed completion text. Otherwise it shows the count as
			// now/max, each padded to two digits, for example 03/10.
			if (skill.prepare_count_now == skill.prepare_count_max)
			{
				oCommon.SetUILabelText(QuestObj.goSkillNoticeRestReload, "[FFFF00]充填完了！[-]");
			}
			else
			{
				oCommon.SetUILabelText(QuestObj.goSkillNoticeRestReload, "[FFFF00]充填までの使用回数　"+oCommon.Get0PaddingNumber((int)skill.prepare_count_now, 2)+"/"+oCommon.Get0PaddingNumber((int)skill.prepare_count_max, 2)+"[-]");
			}
		}
		else
		{
			// With no skill, a fixed name text is shown, the detail is empty, the execute button
			// is disabled and the charge label is hidden.
			oCommon.SetUILabelText(QuestObj.goSkillNoticeName, "スキルなし");
			oCommon.SetUILabelText(QuestObj.goSkillNoticeDetail, string.Empty);
			QuestObj.goSkillNoticeExecuteBtn.SetActive(true);
			QuestCommon.EnableBtn(QuestObj.goSkillNoticeExecuteBtn, false);
			QuestObj.goSkillNoticeRestReload.SetActive(false);
		}
		// In that tutorial stage, turn 0 hands control to Do's TUTORIAL_AFTER_LONGTAP states by
		// setting m_eState directly; later turns just move the thumb to March2Ready2.
		if (QuestTutorial.IsAvailable() &&
			QuestData.march_id == -2 &&
			QuestCommon.m_iStage == 0)
		{
			QuestTutorial.HideAll();
			if (QuestCommon.m_iTurn == 0)
			{
				m_eState = QuestSelectArm.STATE.TUTORIAL_AFTER_LONGTAP_INIT;
			}
			else
			{
				QuestTutorial.InitThumb(QuestTutorial.THUMB_STATE.March2Ready2);
			}
		}
		QuestObj.goSkillNoticeBase.SetActive(true);
	}
		
	
	public static void ShowSkillNoticeWindow(bool bShow)
	{
		QuestObj.goSkillNoticeBase.SetActive(bShow);
	}
	
	/// <summary>
	/// Fires the skill registered by QuestShowArmSkill.SetArm. It closes the window, turns off that
	/// arm's flash when the source is the player, hides the tutorial and lets Do run
	/// SHOW_ARM_SKILL_INIT on its next pass.
	/// </summary>
	public static void ExecuteArmSkill()
	{
		ShowSkillNoticeWindow(false);
		if (QuestShowArmSkill.m_iSrcSide == QuestCommon.SIDE_PLAYER)
		{
			int iZenmaroidOrder = QuestCommon.GetZenmaroidOrderFromIdx(QuestShowArmSkill.m_iSrcSide, QuestShowArmSkill.m_iSrcZenmaroidIdx);
			QuestObj.goBtnSkillFlashArm[iZenmaroidOrder, QuestShowArmSkill.m_iSrcArmIdx].SetActive(false);
		}
		
		QuestTutorial.HideAll();
		m_eState = STATE.SHOW_ARM_SKILL_INIT;
	}

}
