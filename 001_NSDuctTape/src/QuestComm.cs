/*
 * Static front for quest network requests, driven by a QuestCommInner component on the quest main
 * object. Init stores the values to send in static fields, reuses or adds that component, and
 * starts its request. A caller then polls Do each frame until it reports NEXT or COMM_ERROR, and
 * on error calls Error, which resets the state and lets the game move on. Init must run before Do,
 * which reads m_cInner without a null check.
 */
using UnityEngine;

/// <summary>
/// クエスト中の通信。Init で要求を出し（QuestCommInner）、Do を毎フレーム呼んで結果を待つ。
/// </summary>
public class QuestComm
{
	public enum TYPE { MARCH_BEGIN, RESUME, CLEAR, GET_CONTINUE_COUNT, CONTINUE, GIVEUP }

	public static TYPE	m_eType;
	// 送信値：マーチID、経過ターン、最大連続攻撃数、死亡数、LB発動数
	public static int	m_iMarch;
	public static int	m_iTurn;
	public static int	m_iCombo;
	public static int	m_iDeath;
	public static int	m_iLB;

	private static QuestCommInner m_cInner;

	public static void Init(TYPE eType)
	{
		// Overloads fill the unused send values with zero.
		Init(eType, 0, 0, 0, 0, 0);
	}
	public static void Init(TYPE eType, int iMarch)
	{
		Init(eType, iMarch, 0, 0, 0, 0);
	}
	public static void Init(TYPE eType, int iMarch, int iTurn, int iCombo, int iDeath, int iLB)
	{
		// 出征開始情報はローディングシーンが取得済みなので、シーン引数から引き継ぐ
		m_eType = (eType == TYPE.MARCH_BEGIN) ? TYPE.RESUME : eType;
		m_iMarch = iMarch;
		m_iTurn = iTurn;
		m_iCombo = iCombo;
		m_iDeath = iDeath;
		m_iLB = iLB;

		GameObject go = QuestCommon.m_cQuestMain.gameObject;
		// Reusing an existing component keeps repeated requests from stacking several
		// QuestCommInner instances on one object.
		m_cInner = go.GetComponent<QuestCommInner>();
		if (m_cInner == null)
		{
			m_cInner = go.AddComponent<QuestCommInner>();
		}
		try
		{
			// An exception thrown while starting becomes the ERROR state, so the polling loop in
			// Do returns COMM_ERROR instead of waiting forever.
			m_cInner.Init();
		}
		catch (System.Exception e)
		{
			// The log shows the type as passed in, which is MARCH_BEGIN when that was remapped to
			// RESUME above.
			Debug.LogError("QuestComm.Init(" + eType + ") " + e);
			m_cInner.commState = QuestCommInner.COMM_STATE.ERROR;
		}
	}

	// 成功で NEXT、失敗で COMM_ERROR、通信中は CONTINUE
	public static Q_GAME_STATE_RET Do()
	{
		switch (m_cInner.commState)
		{
			case QuestCommInner.COMM_STATE.SUCCESS:	return Q_GAME_STATE_RET.NEXT;
			case QuestCommInner.COMM_STATE.ERROR:	return Q_GAME_STATE_RET.COMM_ERROR;
			default:								return Q_GAME_STATE_RET.CONTINUE;
		}
	}

	// エラー表示は通信部（ApiConnector）が行うので、ここでは記録して次へ
	public static Q_GAME_STATE_RET Error()
	{
		if (m_cInner != null && m_cInner.commState == QuestCommInner.COMM_STATE.ERROR)
		{
			Debug.LogWarning("QuestComm.Error() type=" + m_eType);
			// Resetting to NOT_YET keeps a later Do from reporting the same error again.
			m_cInner.commState = QuestCommInner.COMM_STATE.NOT_YET;
		}
		return Q_GAME_STATE_RET.NEXT;
	}
}
