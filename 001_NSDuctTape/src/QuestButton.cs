/*
 * Turns NGUI press and click messages on a quest screen button into calls on the quest screen
 * handlers, picked by matching this GameObject against the button references held in QuestObj.
 * OnPress records when the press began, Update fires the long-press start once the press has
 * lasted LONG_PRESS_SEC, and the release fires the long-press end only if a start was fired. A
 * click that follows a long press is swallowed, because m_bLongPressDone is cleared only by the
 * next press. Arm buttons are found by scanning QuestObj's 3×3 arm button grid, and the sight and
 * result card buttons by index in their arrays.
 */
using UnityEngine;

/// <summary>
/// クエスト画面のボタン。NGUIのタッチ(OnPress/OnClick)を、押されたボタンに応じた各処理へ振り分ける。
/// 0.5秒押し続けると長押し。
/// </summary>
public class QuestButton : MonoBehaviour
{
	const float LONG_PRESS_SEC = 0.5f;

	bool m_bPressed;
	/// <summary>
	/// Set once the long press has fired, and cleared only by the next press. Until then it blocks
	/// OnClick and lets the release send LongPress(false).
	/// </summary>
	bool m_bLongPressDone;
	/// <summary>
	/// Time.time at the press, which Update compares against LONG_PRESS_SEC.
	/// </summary>
	float m_fPressStartSec;

	public void Init()
	{
		m_bPressed = false;
		m_bLongPressDone = false;
	}

	// 決定音
	public static void PlayOK()
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );
	}

	void OnPress( bool bPressed )
	{
		if( bPressed )
		{
			m_bPressed = true;
			m_bLongPressDone = false;
			// A fresh press restarts the timer and clears the long-press flag, so each press can
			// fire at most one long press.
			m_fPressStartSec = Time.time;
		}
		else
		{
			// The end event is sent only when a start was sent, so a short tap never produces an
			// unmatched LongPressEnd.
			if( m_bPressed && m_bLongPressDone ) LongPress( false );
			m_bPressed = false;
		}
	}

	void Update()
	{
		// Runs every frame while the button is held. For example, pressed at 10.0 s, it fires on
		// the first frame where Time.time is 10.5 or later, then the flag stops it firing again.
		if( m_bPressed && ! m_bLongPressDone && Time.time - m_fPressStartSec >= LONG_PRESS_SEC )
		{
			m_bLongPressDone = true;
			LongPress( true );
		}
	}

	void OnClick()
	{
		// The release after a long press must not also count as a click.
		if( m_bLongPressDone ) return;
		GameObject go = gameObject;
		GameObject goParent = ( transform.parent != null ) ? transform.parent.gameObject : null;
		int q, w;
		// The arm grid is tested first, so an arm button is dispatched as an arm even if it also
		// matches a later reference.
		if( FindArm( out q, out w ) )							QuestSelectArm.BtnArmSingleClicked( q, w );
		else if( go == QuestObj.goBtnStart )					QuestSelectArm.BtnStartClicked();
		else if( go == QuestObj.goBtnLimitBreak )				QuestSelectArm.BtnLimitBreakClicked();
		else if( go == QuestObj.goBtnMenu )						QuestMenu.Init();
		else if( go == QuestObj.goSkillNoticeExecuteBtn )		QuestSelectArm.ExecuteArmSkill();
		else if( goParent != null && goParent == QuestObj.goSkillNoticeBase )	QuestSelectArm.SkillNameAndDetailDarkClicked();
		else if( go == QuestObj.goGameOverBtnContinueYes )		QuestShowLoseDialog.BtnContinueYesClicked();
		else if( go == QuestObj.goGameOverBtnContinueNo )		QuestShowLoseDialog.BtnContinueNoClicked();
		else if( go == QuestObj.goGameOverBtnGiveUpYes )		QuestShowLoseDialog.BtnGiveUpYesClicked();
		else if( go == QuestObj.goGameOverBtnGiveUpNo )			QuestShowLoseDialog.BtnGiveUpNoClicked();
		else if( go == QuestObj.goBtnResultNext )
		{
			if( QuestCommon.m_eQuestState == Q_GAME_STATE.SHOW_RESULT_1 )	QuestShowResult1.BtnNextClicked();
			else															QuestShowResult2.BtnNextClicked();
		}
		else if( goParent != null && goParent == QuestObj.goMenuGiveUpBase )
		{
			// Children of the give-up dialog are told apart by name: any name containing "yes" in
			// any case, such as "BtnYes", confirms, and every other child cancels.
			if( name.ToLower().Contains( "yes" ) )	QuestMenu.GiveUpYesClicked();
			else									QuestMenu.GiveUpNoClicked();
		}
		else if( goParent != null && goParent == QuestObj.goMenuBase )
		{
			if( name.ToLower().Contains( "giveup" ) )	QuestMenu.GiveUpClicked();
			else										QuestMenu.ResumeClicked();
		}
		else
		{
			// Both lookups run one after the other rather than as alternatives. Each finds this
			// object's position in its array, and that position is passed as the enemy or card
			// number.
			int i = IndexOf( QuestObj.goBtnSight );
			if( i != -1 )		QuestSelectArm.BtnSightClicked( i );		// 照準ボタンは敵ゼンマロイド毎
			i = IndexOf( QuestObj.goResultCardBase );
			if( i != -1 )		QuestShowResult1.BtnCardClicked( i );
		}
	}

	void LongPress( bool bStart )
	{
		int q, w;
		if( FindArm( out q, out w ) )
		{
			// Arm buttons react only to the start of a long press, so their release is ignored.
			if( bStart ) QuestSelectArm.BtnArmLongPressStart( q, w );
		}
		else if( gameObject == QuestObj.goBtnResultScreen )
		{
			bool bResult1 = ( QuestCommon.m_eQuestState == Q_GAME_STATE.SHOW_RESULT_1 );
			if( bStart )
			{
				if( bResult1 )	QuestShowResult1.BtnScreenLongPressStart();
				else			QuestShowResult2.BtnScreenLongPressStart();
			}
			else
			{
				if( bResult1 )	QuestShowResult1.BtnScreenLongPressEnd();
				else			QuestShowResult2.BtnScreenLongPressEnd();
			}
		}
	}

	bool FindArm( out int iZenmaroidOrder, out int iArmIdx )
	{
		// A null grid ends the loop at once, and the method falls through and returns false. Each
		// row is tested for null before it is read.
		for( iZenmaroidOrder = 0; QuestObj.goBtnArm != null && iZenmaroidOrder < 3; iZenmaroidOrder++ )
		{
			for( iArmIdx = 0; iArmIdx < 3; iArmIdx++ )
			{
				if( QuestObj.goBtnArm[iZenmaroidOrder, iArmIdx] == gameObject ) return true;
			}
		}
		// Both out values are -1 when no arm button matches, and callers must check the return
		// value before using them.
		iZenmaroidOrder = iArmIdx = -1;
		return false;
	}

	int IndexOf( GameObject[] goList )
	{
		return ( goList == null ) ? -1 : System.Array.IndexOf( goList, gameObject );
	}
}
