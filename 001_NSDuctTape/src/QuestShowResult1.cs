/*
 * Drives the first result screen after a quest clear. Init fills the header, the boss portrait and
 * line, and one face-down card per reward unit from QuestData.cClear. Do is then called each frame
 * and flips the cards on a staggered timer. Per-card state and open times sit in static arrays
 * sized to QuestObj.goResultCardBase, so Init must run before Do or the button handlers. A long
 * press compresses the remaining schedule; once no card is waiting or opening, the next button is
 * enabled, and Do returns NEXT after BtnNextClicked sets the flag.
 */
using UnityEngine;

public class	QuestShowResult1
{
	/// <summary>
	/// Slots with no reward stay EMPTY, and Do treats them as finished; filled slots go OPEN_WAIT,
	/// then OPENING, then OPENED as Do reaches their start and end times.
	/// </summary>
	private enum CARD_STATE
	{
		EMPTY,
		OPEN_WAIT,
		OPENING,
		OPENED,
	};
	/// <summary>
	/// Indexed like QuestObj.goResultCardBase; the two time arrays hold absolute
	/// QuestCommon.m_fTimerSec values, not durations.
	/// </summary>
	private static	CARD_STATE[]	m_sCardState;
	private static	float[]			m_fCardOpenStartSec;
	private static	float[]			m_fCardOpenEndSec;
	private static	bool			m_bBtnNertClicked;

	public	static	void	Init()
	{
		QuestObj.goBlackForBGFX.SetActive( false );
		QuestObj.goArms.SetActive( false );
		QuestObj.goSight.SetActive( false );
		QuestCommon.ShowZenmaroidStatusPos( false );
		QuestObj.goMenuBarBase.SetActive( false );

		QuestObj.goPanelResult.SetActive( true );
		QuestObj.goResultBgScreen1.SetActive( true );
		QuestObj.goResultBgScreen2.SetActive( false );
		QuestObj.goResultCardsBase.SetActive( true );
		QuestObj.goResultCharacterBase.SetActive( true );
		QuestObj.goResultSpeakBase.SetActive( true );
		QuestObj.goResultBonusBase.SetActive( false );
		QuestObj.goResultCoinFXFrame.SetActive( false );

		m_sCardState = new CARD_STATE[QuestObj.goResultCardBase.Length];
		m_fCardOpenStartSec = new float[QuestObj.goResultCardBase.Length];
		m_fCardOpenEndSec = new float[QuestObj.goResultCardBase.Length];

		oCommon.SetUILabelText( QuestObj.goResultQuestCategory, (string)QuestData.cClear["quest_category"] );
		oCommon.SetUILabelText( QuestObj.goResultQuestName, (string)QuestData.cClear["quest_name"] );

		int	i;

		string	strCharaName = (string)QuestData.cClear["boss_name"];
		if( !string.IsNullOrEmpty(strCharaName) )
		{
			QuestObj.goResultCharacterBase.SetActive( true );
			oCommon.SetUILabelText( QuestObj.goResultCharacterName, strCharaName );

			string	strGraph = (string)QuestData.cClear["boss_graphic"];

			QuestObj.goResultCharacterFace.SetActive( false );
			if( !string.IsNullOrEmpty(strGraph) )
			{
				LateResource	res = new LateResource( strGraph );
				Debug.Log( "QuestShowResult1.Init() Complete="+res.Complete );
				// The portrait is shown only if LateResource reports Complete right after
				// construction; nothing in Do sets the face later.
				if( res.Complete )
				{
					QuestObj.goResultCharacterFace.GetComponent<UITexture>().mainTexture = res.GetGraphic();
					QuestObj.goResultCharacterFace.SetActive( true );
				}
			}
		}
		else
		{
			QuestObj.goResultCharacterBase.SetActive( false );
		}

		string	strSpeak = (string)QuestData.cClear["boss_line"];
		if( !string.IsNullOrEmpty(strSpeak) )
		{
			QuestObj.goResultSpeakBase.SetActive( true );
			oCommon.SetUILabelText( QuestObj.goResultSpeak, strSpeak );
		}
		else
		{
			QuestObj.goResultSpeakBase.SetActive( false );
		}

		// Every slot is reset first, so slots beyond the reward count stay hidden and EMPTY.
		for( i=0; i<QuestObj.goResultCardBase.Length; i++ )
		{
			QuestObj.goResultCardBase[i].SetActive( false );
			m_sCardState[i] = CARD_STATE.EMPTY;
		}

		// Units beyond the number of card slots are only logged and get no card.
		for( i=0; i<QuestData.cClear["rewards"]["units"].Count; i++ )
		{
			Debug.Log( "QuestShowResult1.Init() path="+(string)QuestData.cClear["rewards"]["units"][i]["graph_emphasis"] );
			if( i < QuestObj.goResultCardBase.Length )
			{
				QuestObj.goResultCardBase[i].SetActive( true );
				QuestObj.goResultCardReverse[i].SetActive( true );
				QuestObj.goResultCardBack[i].SetActive( false );
				QuestObj.goResultCardFrame[i].SetActive( false );
				QuestObj.goResultCardUnitVisual[i].SetActive( true );

				int	iStar = (int)QuestData.cClear["rewards"]["units"][i]["rarity_no"];
				Debug.Log( "QuestShowResult1.Init() QuestData.cClear[rewards][units]["+i+"][color_code]=["+(string)QuestData.cClear["rewards"]["units"][i]["color_code"]+"]" );
				// Color type defaults to 1 when color_code is empty, otherwise it is the
				// Q_COLOR_CODE value plus one, and Enum.Parse throws on a name that is no member.
				// Example: star 3 with color type 2 gives the sprites card0_3, card2_back3 and
				// card2_waku3.
				int	iColorType = 1;
				if( !string.IsNullOrEmpty( (string)QuestData.cClear["rewards"]["units"][i]["color_code"] ) )
				{
					iColorType = (int)( (Q_COLOR_CODE)System.Enum.Parse( typeof(Q_COLOR_CODE), (string)QuestData.cClear["rewards"]["units"][i]["color_code"] ) ) + 1;
				}

				oCommon.SetUISprite( QuestObj.goResultCardReverse[i], "card0_"+iStar );
				oCommon.SetUISprite( QuestObj.goResultCardBack[i], "card"+iColorType+"_back"+iStar );
				oCommon.SetUISprite( QuestObj.goResultCardFrame[i], "card"+iColorType+"_waku"+iStar );

				UnitVisual	uv = QuestObj.goResultCardUnitVisual[i].GetComponent<UnitVisual>();
				uv.Show( QuestData.cClear["rewards"]["units"][i] );
				// The unit visual is parked at (10000, 10000) while the reverse shows; Do moves it
				// to (0,0) once the flip passes halfway.
				oCommon.SetObjectPos( QuestObj.goResultCardUnitVisual[i], 10000.0f, 10000.0f );
				oCommon.SetObjectScale( QuestObj.goResultCardReverse[i], QuestObj.scaleResultCard[i].x, QuestObj.scaleResultCard[i].y );

				// Cards open one after another: card i opens from 1.0 + 0.5·i s to 1.5 + 0.5·i s
				// after now, so card 0 runs 1.0–1.5 s and card 2 runs 2.0–2.5 s.
				m_fCardOpenStartSec[i] = QuestCommon.m_fTimerSec + 1.0f + i * 0.5f;
				m_fCardOpenEndSec[i] = m_fCardOpenStartSec[i] + 0.5f;
				m_sCardState[i] = CARD_STATE.OPEN_WAIT;
			}
		}

		QuestObj.goBtnResultScreen.SetActive( true );
		EnableNextBtn( false );
		QuestButton	btn = QuestObj.goBtnResultScreen.GetComponent<QuestButton>();
		btn.Init();

		QuestObj.goPanelGame.SetActive( false );
		QuestObj.goBG.SetActive( false );
		QuestFX.goBossBG[0].SetActive( false );
		QuestFX.goBossBG[1].SetActive( false );

		m_bBtnNertClicked = false;
	}

	public	static	Q_GAME_STATE_RET	Do()
	{
		Q_GAME_STATE_RET	eRet = Q_GAME_STATE_RET.CONTINUE;

		for( int i=0; i<QuestObj.goResultCardBase.Length; i++ )
		{
			// A card that reaches its start time here falls through to the OPENING block in the
			// same call.
			if( m_sCardState[i] == CARD_STATE.OPEN_WAIT )
			{
				if( QuestTimer.IsBetween( m_fCardOpenStartSec[i] ) )
				{
					m_sCardState[i] = CARD_STATE.OPENING;
				}
			}

			// The flip scales x only. For progress p ≤ 0.5 the reverse shrinks from full width to
			// zero (p = 0.25 gives half width). Past 0.5 the reverse is hidden and the back, frame
			// and unit visual grow from zero (p = 0.75 gives half width).
			if( m_sCardState[i] == CARD_STATE.OPENING )
			{
				if( QuestTimer.IsBetween( m_fCardOpenStartSec[i], m_fCardOpenEndSec[i] ) )
				{
					float	fPercent = oCommon.GetPercent( QuestCommon.m_fTimerSec, m_fCardOpenStartSec[i], m_fCardOpenEndSec[i], oCommon.ACCEL.NONE, 0 );
					if( fPercent <= 0.5f )
					{
						oCommon.SetObjectScale( QuestObj.goResultCardReverse[i], QuestObj.scaleResultCard[i].x * (0.5f-fPercent) *2.0f, QuestObj.scaleResultCard[i].y );
					}
					else
					{
						QuestObj.goResultCardReverse[i].SetActive( false );
						QuestObj.goResultCardBack[i].SetActive( true );
						QuestObj.goResultCardFrame[i].SetActive( true );
						oCommon.SetObjectScale( QuestObj.goResultCardBack[i], QuestObj.scaleResultCard[i].x * (fPercent-0.5f) *2.0f, QuestObj.scaleResultCard[i].y );
						oCommon.SetObjectScale( QuestObj.goResultCardFrame[i], QuestObj.scaleResultCard[i].x * (fPercent-0.5f) *2.0f, QuestObj.scaleResultCard[i].y );

						oCommon.SetObjectPos( QuestObj.goResultCardUnitVisual[i], 0.0f, 0.0f );
						oCommon.SetObjectScale( QuestObj.goResultCardUnitVisual[i], QuestObj.scaleResultCard[i].x * (fPercent-0.5f) *2.0f, QuestObj.scaleResultCard[i].y );
					}
				}
				else if( QuestTimer.IsBetween( m_fCardOpenEndSec[i] ) )
				{
					QuestObj.goResultCardReverse[i].SetActive( false );
					QuestObj.goResultCardBack[i].SetActive( true );
					QuestObj.goResultCardFrame[i].SetActive( true );
					oCommon.SetObjectScale( QuestObj.goResultCardBack[i], QuestObj.scaleResultCard[i].x, QuestObj.scaleResultCard[i].y );
					oCommon.SetObjectScale( QuestObj.goResultCardFrame[i], QuestObj.scaleResultCard[i].x, QuestObj.scaleResultCard[i].y );

					oCommon.SetObjectPos( QuestObj.goResultCardUnitVisual[i], 0.0f, 0.0f );
					oCommon.SetObjectScale( QuestObj.goResultCardUnitVisual[i], QuestObj.scaleResultCard[i].x, QuestObj.scaleResultCard[i].y );

					m_sCardState[i] = CARD_STATE.OPENED;
				}
			}
		}

		// This runs only while next is disabled. It enables next once every slot is EMPTY or
		// OPENED, which with no reward units happens on the first call.
		if( !oCommon.IsBtnEnabled(QuestObj.goBtnResultNext) )
		{
			bool	bOpened = true;
			for( int i=0; i<QuestObj.goResultCardBase.Length; i++ )
			{
				if( m_sCardState[i] == CARD_STATE.OPEN_WAIT || m_sCardState[i] == CARD_STATE.OPENING )
				{
					bOpened = false;
					break;
				}
			}
			if( bOpened )
			{
				QuestObj.goBtnResultScreen.SetActive( false );
				EnableNextBtn( true );
			}
		}


		if( m_bBtnNertClicked )
		{
			eRet = Q_GAME_STATE_RET.NEXT;
		}

		return	eRet;
	}

	public	static	void	EnableNextBtn( bool bEnabled )
	{
		QuestCommon.EnableBtn( QuestObj.goBtnResultNext, bEnabled );
	}

	public	static	void	BtnCardClicked( int iCardIdx )
	{
		Debug.Log( "QuestShowResult1.BtnCardClicked("+iCardIdx+")" );
	}

	/// <summary>
	/// Gives each remaining card a 0.125 s window. For an opening card the elapsed time is halved:
	/// start 10.0 at now 10.2 becomes start 10.1, end 10.225, so it is 80% done instead of 40%.
	/// Waiting cards chain: the first starts now, and each later one starts at the previous card's
	/// new end, which the loop has already set.
	/// </summary>
	public	static	void	BtnScreenLongPressStart()
	{
		for( int i=0; i<QuestObj.goResultCardBase.Length; i++ )
		{
			switch( m_sCardState[i] )
			{
			case CARD_STATE.OPENING:
				m_fCardOpenStartSec[i] = QuestCommon.m_fTimerSec - ( QuestCommon.m_fTimerSec - m_fCardOpenStartSec[i] ) / 2.0f;
				break;

			case CARD_STATE.OPEN_WAIT:
				if( i == 0 )
				{
					m_fCardOpenStartSec[i] = QuestCommon.m_fTimerSec;
				}
				else
				{
					m_fCardOpenStartSec[i] = m_fCardOpenEndSec[i-1];
				}
				break;
			}
			// This is set for every slot, including EMPTY and OPENED ones, whose times Do no
			// longer reads. Because an OPENED predecessor's recomputed end lies in the past, the
			// next waiting card starts at once.
			m_fCardOpenEndSec[i] = m_fCardOpenStartSec[i] + 0.125f;
		}

		QuestObj.goBtnResultScreen.SetActive( false );
	}

	public	static	void	BtnScreenLongPressEnd()
	{
	}

	/// <summary>
	/// Only sets the flag; Do returns NEXT on its next call.
	/// </summary>
	public	static	void	BtnNextClicked()
	{
		EnableNextBtn( false );
		m_bBtnNertClicked = true;
	}
}
