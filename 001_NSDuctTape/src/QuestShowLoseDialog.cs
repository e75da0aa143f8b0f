/*
 * Shows the continue or give-up dialog after a wipe-out and waits for a choice. Init resets the
 * result and, during a tutorial, returns NEXT at once with m_bContinue false. Otherwise it shows
 * the dialog and returns CONTINUE. The No buttons switch between the two dialogs, and only the Yes
 * buttons decide. Do keeps returning CONTINUE until a decision is made, then hides the dialog base
 * and returns NEXT. Clicks are ignored unless the quest is in the lose-dialog state and nothing
 * has been decided yet.
 */
using UnityEngine;

/// <summary>
/// 全滅後の「コンティニューしますか？」ダイアログ。ボタン(QuestButton経由)で決まったら NEXT。
/// m_bContinue: true=コンティニュー、false=あきらめる
/// </summary>
public class QuestShowLoseDialog
{
	public enum DIALOG
	{
		CONTINUE,	// コンティニューしますか？
		GIVEUP,		// あきらめますか？
	};

	public static bool m_bContinue;
	static bool m_bDecided;

	// チュートリアル中はコンティニューできないので NEXT（そのままあきらめる）
	public static Q_GAME_STATE_RET Init( DIALOG eDialog )
	{
		m_bContinue = false;
		m_bDecided = false;
		if( QuestTutorial.IsAvailable() )
		{
			return Q_GAME_STATE_RET.NEXT;
		}
		Show( eDialog );
		return Q_GAME_STATE_RET.CONTINUE;
	}

	/// <summary>
	/// Toggles the two panels by dialog type and reads the cost and coin count from cGameOver. For
	/// example, with a cost of 3 and 2 coins the not-enough panel shows and continue-Yes is
	/// disabled.
	/// </summary>
	static void Show( DIALOG eDialog )
	{
		QuestObj.goUIDark.SetActive( true );
		QuestObj.goGameOverBase.SetActive( true );
		QuestObj.goGameOverContinueBase.SetActive( eDialog == DIALOG.CONTINUE );
		QuestObj.goGameOverGiveUpBase.SetActive( eDialog == DIALOG.GIVEUP );
		// コンティニューに必要なコインと所持コイン（GET_CONTINUE_COUNTの返答）
		int iCost = QuestData.cGameOver["continue_price"];
		bool bEnough = (int)QuestData.cGameOver["coin"] >= iCost;
		QuestObj.goGameOverNotEnoughCubeBase.SetActive( eDialog == DIALOG.CONTINUE && ! bEnough );
		QuestUISpriteNumber.Set( QuestObj.goGameOverContinueCubeNum, iCost );
		QuestCommon.EnableBtn( QuestObj.goGameOverBtnContinueYes, bEnough );
		QuestCommon.EnableBtn( QuestObj.goGameOverBtnContinueNo, true );
		QuestCommon.EnableBtn( QuestObj.goGameOverBtnGiveUpYes, true );
		QuestCommon.EnableBtn( QuestObj.goGameOverBtnGiveUpNo, true );
	}

	public static Q_GAME_STATE_RET Do()
	{
		if( ! m_bDecided ) return Q_GAME_STATE_RET.CONTINUE;
		QuestObj.goGameOverBase.SetActive( false );
		return Q_GAME_STATE_RET.NEXT;
	}

	/// <summary>
	/// Guards every button, so clicks outside this state or after a choice (such as a double tap)
	/// change nothing.
	/// </summary>
	static bool IsWaiting()
	{
		return QuestCommon.m_eQuestState == Q_GAME_STATE.SHOW_LOSE_DIALOG && ! m_bDecided;
	}

	public static void BtnContinueYesClicked()
	{
		if( ! IsWaiting() ) return;
		QuestButton.PlayOK();
		m_bContinue = true;
		m_bDecided = true;
	}

	public static void BtnContinueNoClicked()
	{
		if( ! IsWaiting() ) return;
		QuestButton.PlayOK();
		Show( DIALOG.GIVEUP );
	}

	public static void BtnGiveUpYesClicked()
	{
		if( ! IsWaiting() ) return;
		QuestButton.PlayOK();
		m_bContinue = false;
		m_bDecided = true;
	}

	public static void BtnGiveUpNoClicked()
	{
		if( ! IsWaiting() ) return;
		QuestButton.PlayOK();
		Show( DIALOG.CONTINUE );
	}
}
