/*
 * Plays the wipe-out message. Init sets the failed sprite at 5× scale, shows the darkening and
 * hides the arms and sight, recording times 1 s and 2.5 s ahead. Each Do shrinks the message
 * towards 1× during the first second and holds it at 1× after that. At 2.5 s it hides the message
 * and the darkening and returns NEXT.
 */
using UnityEngine;

/// <summary>
/// 全滅メッセージ: 暗転して5倍から1倍に1秒で縮み、2.5秒で消えて終了。
/// </summary>
public class QuestShowLoseEffect
{
	private static float m_fStartSec, m_fScaleEndSec, m_fEndSec;

	public static void Init()
	{
		oCommon.SetUISprite( QuestObj.goMessage, "quest_failed" );
		oCommon.SetObjectScale( QuestObj.goMessage, 5f, 5f );
		m_fStartSec = QuestCommon.m_fTimerSec;
		m_fScaleEndSec = QuestCommon.m_fTimerSec + 1f;
		m_fEndSec = QuestCommon.m_fTimerSec + 2.5f;
		QuestObj.goMessageBase.SetActive( true );
		QuestObj.goMessageDark.SetActive( true );
		QuestObj.goArms.SetActive( false );
		QuestObj.goSight.SetActive( false );
		ManagerVoice.Play( DataVoice.content.v17_hpLost );
	}

	public static Q_GAME_STATE_RET Do()
	{
		Q_GAME_STATE_RET ret = Q_GAME_STATE_RET.CONTINUE;
		QuestObj.goMessage.SetActive( true );
		if( QuestTimer.IsBetween( m_fStartSec, m_fScaleEndSec ) )
		{
			// Scale runs from 5 down to 1 as the eased percent goes from 0 to 1; for example, a
			// percent of 0.5 gives a scale of 3.
			float fPercent = oCommon.GetPercent( QuestCommon.m_fTimerSec, m_fStartSec, m_fScaleEndSec, oCommon.ACCEL.REDUCE, 2 );
			oCommon.SetObjectScale( QuestObj.goMessage, 5f - 4f * fPercent, 5f - 4f * fPercent );
		}
		else
		{
			oCommon.SetObjectScale( QuestObj.goMessage, 1f, 1f );
		}
		if( QuestTimer.IsBetween( m_fEndSec ) )
		{
			QuestObj.goMessage.SetActive( false );
			QuestObj.goMessageDark.SetActive( false );
			ret = Q_GAME_STATE_RET.NEXT;
		}
		return ret;
	}
}
