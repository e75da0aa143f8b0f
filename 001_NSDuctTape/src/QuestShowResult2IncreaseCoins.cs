/*
 * Plays the coin-fall and firework finale of the second result screen. Update runs a small state
 * machine on static fields. DoIncreaseCoins sets the level, the fall window and the coinFalling
 * state; Update then staggers and repeats coin sounds and raises the gained-coins object. When the
 * window ends it switches to firework, which shows fireworks only at level 2. m_fVolumeBackup
 * comes from the first coin sound and is reused for firework volumes.
 */
using UnityEngine;


public class	QuestShowResult2IncreaseCoins : MonoBehaviour
{
	private enum STATE
	{
		none,
		coinFalling,
		firework,
	};
	private static	STATE	m_eState = STATE.none;

	private static	int		m_iCoinFallLevel;
	private static	float	m_fCoinFallStartSec;
	private static	float	m_fCoinFallEndSec;


	private	static	bool	m_bCoinFallingFXDone;
	private static	bool[]	m_bCoinSEFirstDone;
	private static	ManagerSound.Sound[]	m_soundCoinSE;
	private static	bool[]	m_bFireWorkFirstDone;
	/// <summary>
	/// -1 means not yet captured.
	/// </summary>
	private static	float	m_fVolumeBackup;

	void	Start()
	{
		m_eState = STATE.none;
		m_bCoinFallingFXDone = false;
		m_bCoinSEFirstDone = new bool[10];
		for( int i=0;i<m_bCoinSEFirstDone.Length;i++)
		{
			m_bCoinSEFirstDone[i]=false;
		}
		m_soundCoinSE = new ManagerSound.Sound[10];

		m_bFireWorkFirstDone = new bool[3];
		for( int i=0;i<m_bFireWorkFirstDone.Length;i++)
		{
			m_bFireWorkFirstDone[i]=false;
		}

		m_fVolumeBackup = -1.0f;
	}

	void	Update()
	{
		switch( m_eState )
		{
		case STATE.coinFalling:
			for( int i=0;i<m_bCoinSEFirstDone.Length;i++)
			{
				// Ten coin sounds start 0.1 s apart, sound i at start + 0.1·i s; odd ones get
				// backup/0.75, about 1.33 times the even volume.
				if( ! m_bCoinSEFirstDone[i] && QuestCommon.m_fTimerSec > m_fCoinFallStartSec + 0.100f*i )
				{
					m_bCoinSEFirstDone[i] = true;
					m_soundCoinSE[i] = ManagerSFX.Play( DataSFX.content.s03_coin );
					if( m_fVolumeBackup == -1.0f ) m_fVolumeBackup = m_soundCoinSE[i].audioSource.volume;
					if( i%2 == 0 ) m_soundCoinSE[i].audioSource.volume = m_fVolumeBackup;
					else    m_soundCoinSE[i].audioSource.volume = m_fVolumeBackup/0.75f;
				}
			}
			for( int i=0;i<m_bCoinSEFirstDone.Length;i++)
			{
				// A started coin sound that has stopped is handed to ManagerSFX.Play again for as
				// long as the state stays coinFalling.
				if( m_bCoinSEFirstDone[i] && !m_soundCoinSE[i].audioSource.isPlaying )
				{
					ManagerSFX.Play( m_soundCoinSE[i], false );
				}
			}

			if( QuestTimer.IsBetween( m_fCoinFallStartSec, m_fCoinFallEndSec ) )
			{
				float	fP = oCommon.GetPercent( QuestCommon.m_fTimerSec, m_fCoinFallStartSec, m_fCoinFallEndSec, oCommon.ACCEL.NONE, 0 );

				if( ! m_bCoinFallingFXDone )
				{
					m_bCoinFallingFXDone = true;
					QuestFX.Activate( QuestFX.goResultCoinFalling, true );
				}

				// Levels 0, 1 and 2 move the coins by progress fP toward y 128, 224 and 320; any
				// higher level acts like 2.
				switch( m_iCoinFallLevel )
				{
				case 0:    oCommon.MoveObject( QuestObj.goResultGainedCoins, fP, 0.0f,0.0f, 0.0f,128.0f );    break;
				case 1:    oCommon.MoveObject( QuestObj.goResultGainedCoins, fP, 0.0f,0.0f, 0.0f,224.0f );    break;
				default:   oCommon.MoveObject( QuestObj.goResultGainedCoins, fP, 0.0f,0.0f, 0.0f,320.0f );    break;
				}
			}
			else if( QuestTimer.IsBetween( m_fCoinFallEndSec ) )
			{
				// After the window the object snaps to the same end height, the falling effect
				// stops and the firework state begins.
				switch( m_iCoinFallLevel )
				{
				case 0:    oCommon.SetObjectPos( QuestObj.goResultGainedCoins, 0.0f, 128.0f );   break;
				case 1:    oCommon.SetObjectPos( QuestObj.goResultGainedCoins, 0.0f, 224.0f );   break;
				default:   oCommon.SetObjectPos( QuestObj.goResultGainedCoins, 0.0f, 320.0f );   break;
				}

				QuestFX.Activate( QuestFX.goResultCoinFalling, false );

				m_eState = STATE.firework;
			}
			break;

		case STATE.firework:
			if( m_iCoinFallLevel == 2 )
			{
				// Three fireworks start 0.2 s apart after the fall ends. After that, each idle one
				// restarts with chance 10 in 101 per frame, since Random.Range(0,101) returns 0 to
				// 100.
				for( int i=0;i<m_bFireWorkFirstDone.Length;i++)
				{
					if( ! m_bFireWorkFirstDone[i] && QuestCommon.m_fTimerSec > m_fCoinFallEndSec + 0.2f*i )
					{
						m_bFireWorkFirstDone[i] = true;
						DoFirework( i );
					}
				}
				for( int i=0;i<3;i++)
				{
					if( m_bFireWorkFirstDone[i] && ! QuestFX.IsPlaying( QuestFX.goResultFireworks[i] ) && Random.Range(0,101) < 10 )
					{
						DoFirework( i );
					}
				}
			}

			break;
		}
	}

	public	void	DoFirework( int idx )
	{
		int		iPos = Random.Range(0,4);
		float	fX,fY;

		// The position falls in one of two horizontal bands (y −10..40 or 520..570) or two
		// vertical bands (x −230..−180 or 630..680). Volume is 0.2–0.5 of the captured coin
		// volume.
		switch( iPos )
		{
		case 0:   fX = Random.Range(-250.0f,700.0f);   fY = Random.Range(-10.0f,40.0f);    break;
		case 1:   fX = Random.Range(-250.0f,700.0f);   fY = Random.Range(520.0f,570.0f);   break;
		case 2:   fX = Random.Range(-230.0f,-180.0f);   fY = Random.Range(-10.0f,570.0f);  break;
		default:  fX = Random.Range(630.0f,680.0f);   fY = Random.Range(-10.0f,570.0f);    break;
		}

		oCommon.SetObjectPos( QuestFX.goResultFireworks[idx], fX, fY );
		QuestFX.Activate( QuestFX.goResultFireworks[idx], true );
		ManagerSound.Sound sound = ManagerSFX.Play( DataSFX.content.s11_explosionShort );
		sound.audioSource.volume = m_fVolumeBackup * Random.Range(0.2f,0.5f);
	}

	public	void	DoIncreaseCoins( int iLevel )
	{
		m_iCoinFallLevel = iLevel;

		m_fCoinFallStartSec = QuestCommon.m_fTimerSec;
		// The fall lasts 2.0, 3.5 or 5.0 s for level 0, 1 or any other level.
		switch( m_iCoinFallLevel )
		{
		case 0:    m_fCoinFallEndSec = QuestCommon.m_fTimerSec + 2.0f;   break;
		case 1:    m_fCoinFallEndSec = QuestCommon.m_fTimerSec + 3.5f;   break;
		default:   m_fCoinFallEndSec = QuestCommon.m_fTimerSec + 5.0f;   break;
		}

		QuestObj.goResultGainedCoins.SetActive( true );

		m_bCoinFallingFXDone = false;

		m_eState = STATE.coinFalling;
	}
}
