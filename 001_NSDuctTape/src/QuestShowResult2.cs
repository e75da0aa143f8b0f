/*
 * Runs the second result screen. Init switches the result panel to the bonus view, clears its
 * labels, picks the rank sprite from the total assessment and schedules a timeline relative to
 * QuestCommon.m_fTimerSec. Do, called each frame, reveals turn, combo and kill figures, zooms in
 * the rank stamp, and fills experience and coin or point totals. It also enables the shared next
 * button and starts the coin effect on QuestShowResult2IncreaseCoins once. Once-only steps are
 * guarded by the Done flags or by a label that is still empty, and Do returns NEXT after
 * BtnNextClicked.
 */
using UnityEngine;

public class	QuestShowResult2
{
	private static	bool	m_bBtnNextClicked;
	private static	float	m_fShowTurnSec;
	private static	float	m_fShowComboSec;
	private static	float	m_fShowKilledSec;
	private static	float	m_fShowRateStartSec;
	private static	float	m_fShowRateEndSec;
	private static	float	m_fCoinFallStartSec;
	private static	float	m_fEnableNextBtnSec;

	private static	bool	m_bSEStampDone;
	private static	bool	m_bSECongratsDone;
	private static	bool	m_bCoinFXDone;

	private static	string	m_strTotal;


	public	static	void	Init()
	{
		QuestObj.goPanelResult.SetActive( true );
		QuestObj.goResultBgScreen1.SetActive( false );
		QuestObj.goResultBgScreen2.SetActive( true );
		QuestObj.goResultCardsBase.SetActive( false );
		QuestObj.goResultCharacterBase.SetActive( false );
		QuestObj.goResultSpeakBase.SetActive( false );
		QuestObj.goResultBonusBase.SetActive( true );
		QuestObj.goResultBonusRate.SetActive( false );
		QuestObj.goBtnResultScreen.SetActive( true );
		QuestObj.goResultCoinFXFrame.SetActive( true );
		QuestObj.goPanelResultCoins.SetActive( true );
		QuestObj.goPanelResultBack.SetActive( true );
		QuestObj.goResultGainedCoins.SetActive( false );
		QuestFX.Activate( QuestFX.goResultCoinFalling, false );

		oCommon.SetUILabelText( QuestObj.goResultBonusTurn, string.Empty );
		oCommon.SetUILabelText( QuestObj.goResultBonusCombo, string.Empty );
		oCommon.SetUILabelText( QuestObj.goResultBonusKilled, string.Empty );
		oCommon.SetUILabelText( QuestObj.goResultBonusExp, string.Empty );
		oCommon.SetUILabelText( QuestObj.goResultBonusCoin, string.Empty );

		oCommon.SetUILabelText( QuestObj.goResultBonuslblExp, "獲得経験値" );
		// An empty event_goal marks a normal quest: the label gets the coin caption and Do sums
		// gold. Otherwise it gets the point caption and Do sums the event fields.
		if( (string)QuestData.cClear["rewards"]["event_goal"] == string.Empty )
		{
			oCommon.SetUILabelText( QuestObj.goResultBonuslblCoin, "獲得コイン" );
		}
		else
		{
			oCommon.SetUILabelText( QuestObj.goResultBonuslblCoin, "獲得ポイント" );
		}

		QuestObj.goResultBonuslblExp.SetActive( true );
		QuestObj.goResultBonuslblCoin.SetActive( true );

		m_strTotal = (string)QuestData.cClear["assessments"]["total"];

		// S uses rate_a, A uses rate_b and any other value uses rate_c; the same split later picks
		// the voice and the coin level.
		if( m_strTotal == "S" )	oCommon.SetUISprite( QuestObj.goResultBonusRate, "rate_a" );
		else if( m_strTotal == "A" )	oCommon.SetUISprite( QuestObj.goResultBonusRate, "rate_b" );
		else	oCommon.SetUISprite( QuestObj.goResultBonusRate, "rate_c" );

		QuestShowResult1.EnableNextBtn( false );

		m_bBtnNextClicked = false;
		// Timeline after Init: turn at 0.5 s, combo at 1.0 s, kills at 1.5 s, rank zoom from 2.0
		// to 2.5 s, experience and coins at 2.5 s, next button at 2.6 s, coin fall at 3.0 s.
		m_fShowTurnSec = QuestCommon.m_fTimerSec + 0.5f;
		m_fShowComboSec = QuestCommon.m_fTimerSec + 1.0f;
		m_fShowKilledSec = QuestCommon.m_fTimerSec + 1.5f;
		m_fShowRateStartSec = QuestCommon.m_fTimerSec + 2.0f;
		m_fShowRateEndSec = QuestCommon.m_fTimerSec + 2.5f;
		m_fEnableNextBtnSec = QuestCommon.m_fTimerSec + 2.6f;
		m_fCoinFallStartSec = QuestCommon.m_fTimerSec + 3.0f;

		m_bSEStampDone = false;
		m_bSECongratsDone = false;
		m_bCoinFXDone = false;
	}

	public	static	Q_GAME_STATE_RET	Do()
	{
		Q_GAME_STATE_RET	eRet = Q_GAME_STATE_RET.CONTINUE;

		if( QuestTimer.IsBetween( m_fShowTurnSec ) )
		{
			// A label is written only while it is empty, so each figure is set once however many
			// frames pass the check.
			if( oCommon.GetUILabelText( QuestObj.goResultBonusTurn ) == string.Empty )
			{
				oCommon.SetUILabelText( QuestObj.goResultBonusTurn, (string)QuestData.cClear["assessments"]["turn"] );
			}
		}

		if( QuestTimer.IsBetween( m_fShowComboSec ) )
		{
			if( oCommon.GetUILabelText( QuestObj.goResultBonusCombo ) == string.Empty )
			{
				oCommon.SetUILabelText( QuestObj.goResultBonusCombo, (string)QuestData.cClear["assessments"]["combo"] );
			}
		}

		if( QuestTimer.IsBetween( m_fShowKilledSec ) )
		{
			if( oCommon.GetUILabelText( QuestObj.goResultBonusKilled ) == string.Empty )
			{
				oCommon.SetUILabelText( QuestObj.goResultBonusKilled, (string)QuestData.cClear["assessments"]["death"] );
			}
		}

		if( QuestTimer.IsBetween( m_fShowRateStartSec, m_fShowRateEndSec ) )
		{
			QuestObj.goResultBonusRate.SetActive( true );
			// The stamp shrinks from scale 4 to 1 by fS = 1 + 3·(1 − fP): fP 0 gives 4, 0.5 gives
			// 2.5 and 1 gives 1.
			float	fP = oCommon.GetPercent( QuestCommon.m_fTimerSec, m_fShowRateStartSec, m_fShowRateEndSec, oCommon.ACCEL.GAIN, 1 );
			float	fS = 1.0f + 3.0f * ( 1.0f - fP );
			oCommon.SetObjectScale( QuestObj.goResultBonusRate, fS, fS );
		}
		else if( QuestTimer.IsBetween( m_fShowRateEndSec ) )
		{
			// After the zoom window the scale is pinned to 1, and the stamp sound plays once.
			oCommon.SetObjectScale( QuestObj.goResultBonusRate, 1.0f, 1.0f );
			if( ! m_bSEStampDone )
			{
				m_bSEStampDone = true;
				ManagerSFX.Play( DataSFX.content.s32_stamp );
			}
		}

		if( QuestTimer.IsBetween( m_fShowRateEndSec ) )
		{
			if( oCommon.GetUILabelText( QuestObj.goResultBonusExp ) == string.Empty )
			{
				oCommon.SetUILabelText( QuestObj.goResultBonusExp, (string)QuestData.cClear["rewards"]["exp_goal"] );
			}
		}

		if( (string)QuestData.cClear["rewards"]["event_goal"] == string.Empty )
		{
			if( QuestTimer.IsBetween( m_fShowRateEndSec ) )
			{
				if( oCommon.GetUILabelText( QuestObj.goResultBonusCoin ) == string.Empty )
				{
					int	iStage = (int)QuestData.cClear["rewards"]["gold_stage"];
					int	iGoal = (int)QuestData.cClear["rewards"]["gold_goal"];

					// Coin total is gold_stage plus gold_goal; for example, 120 + 30 shows 150.
					int iCoin = iStage + iGoal;
					oCommon.SetUILabelText( QuestObj.goResultBonusCoin, iCoin.ToString() );
				}
			}
		}
		else
		{
			// For event quests the label is rewritten on every Do call from the first frame
			// without the timeline, as event_goal + event_skirmish + event_courtesy.
			int	iGoal = (int)QuestData.cClear["rewards"]["event_goal"];
			int	iChallenge = (int)QuestData.cClear["rewards"]["event_skirmish"];
			int	iRespect = (int)QuestData.cClear["rewards"]["event_courtesy"];

			int iPoint = iGoal + iChallenge + iRespect;
			oCommon.SetUILabelText( QuestObj.goResultBonusCoin, iPoint.ToString() );
		}

		// From 2.6 s on, the S-rank voice plays once and the next button is enabled if it is not
		// already.
		if( QuestTimer.IsBetween( m_fEnableNextBtnSec ) )
		{
			if( m_strTotal == "S" )
			{
				if( ! m_bSECongratsDone )
				{
					m_bSECongratsDone = true;
					ManagerVoice.Play( DataVoice.content.v12_resultExcellenct );
				}
			}

			if( ! oCommon.IsBtnEnabled( QuestObj.goBtnResultNext ) )
			{
				QuestShowResult1.EnableNextBtn( true );
			}
		}

		if( QuestTimer.IsBetween( m_fCoinFallStartSec ) )
		{
			if( ! m_bCoinFXDone )
			{
				m_bCoinFXDone = true;

				int	iLevel;
				// Level 2, 1 or 0 for S, A or other sets the fall height, the duration and whether
				// fireworks appear; m_bCoinFXDone keeps the lookup and the call to one.
				if( m_strTotal == "S" )	iLevel = 2;
				else if( m_strTotal == "A" )	iLevel = 1;
				else	iLevel = 0;

				oCommon.Find("/_Scripts/_oGameMain").GetComponent<QuestShowResult2IncreaseCoins>().DoIncreaseCoins( iLevel );
			}
		}

		if( m_bBtnNextClicked )
		{
			// Restores the general UI panel and hides the menu bar, status and message before
			// handing control on.
			QuestObj.goPanelUI.SetActive( true );
			QuestObj.goMenuBarBase.SetActive( false );
			QuestCommon.ShowZenmaroidStatusPos( false );
			QuestObj.goMessage.SetActive( false );
			eRet = Q_GAME_STATE_RET.NEXT;
		}

		return	eRet;
	}

	public	static	void	BtnScreenLongPressStart()
	{
	}

	public	static	void	BtnScreenLongPressEnd()
	{
	}

	public	static	void	BtnNextClicked()
	{
		QuestShowResult1.EnableNextBtn( false );
		m_bBtnNextClicked = true;
	}
}
