/*
 * Plans and animates moves of zenmaroid bases between order slots. Init, InitRelive and
 * InitContinue each build m_sMoveList through SetOrder, which records a move and writes the
 * destination position into posZenmaroidBase. They then apply it to QuestCommon's order list with
 * ChangeOrder, open a 0.5 second window from m_fTimerSec, and return CONTINUE if any move was
 * planned or NEXT otherwise. Do runs each frame after that: inside the window it slides each base
 * from its old slot's initial position toward its destination, and once the end time passes it
 * snaps the bases into place, hides those landing in slot 3 or above, and returns NEXT.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestSwitchRegular
{
    /// <summary>
    /// One planned move. The from slot is read from the order list when the move is planned, and
    /// the to slot is where ChangeOrder will place the index.
    /// </summary>
    public struct MOVE_ZENMAROID_ORDER
    {
        public int iSide { get; set; }

        public int iZenmaroidIdx { get; set; }

        public int iZenmaroidOrderFrom { get; set; }
        public int iZenmaroidOrderTo { get; set; }
    }

    /// <summary>
    /// Moves planned by the most recent Init, InitRelive or InitContinue call; each of them starts
    /// a fresh list.
    /// </summary>
    private static List<MOVE_ZENMAROID_ORDER> m_sMoveList;
    /// <summary>
    /// End of the animation window, always the start time plus 0.5.
    /// </summary>
    private static float m_fZenmaroidMoveEndSec;

	#region Init
	/*
		実質回復のみのルーチン
	 */
    public static Q_GAME_STATE_RET Init()
    {
        Q_GAME_STATE_RET result = Q_GAME_STATE_RET.NEXT;
        m_sMoveList = new List<MOVE_ZENMAROID_ORDER>();

        // Each index in the first list (GetAliveList with false and REGULAR) swaps slots with the
        // front of the second list (true and RESERVER) while that list has entries. For example,
        // if index 1 sits in slot 1 and index 3 in slot 3, the swap plans SetOrder(side,1,3) and
        // SetOrder(side,3,1), and ChangeOrder then writes list[3]=1 and list[1]=3.
        for (int side = 0; side < 2; side++)
		{
            // 倒れているゼンマロイドをORDERを考慮して並び替えたリスト
            List<int> RegularIndexList = QuestCommon.GetAliveList(side, false, QuestCommon.CHECK_ORDER.REGULAR);
			// 生存しているゼンマロイドをORDERを考慮して並び替えたリスト
            List<int> RelieveIndexList = QuestCommon.GetAliveList(side, true, QuestCommon.CHECK_ORDER.RESERVER);

			for (int i = 0; i < RegularIndexList.Count; i++)
            {
				// 交代ゼンマロイドがいる
				if (0 < RelieveIndexList.Count)
                {
					// まだ交代を行っていないものだけをかつ優先度順で取得
					int iReliveZenmaroidIdx = RelieveIndexList[0];
					int iMoveOrderReliveZenmaroid = QuestCommon.GetZenmaroidOrderFromIdx(side, iReliveZenmaroidIdx);	// 交代ゼンマロイドの現在の位置
					int iMoveOrderRegularZenmaroid = QuestCommon.GetZenmaroidOrderFromIdx(side, RegularIndexList[i]);	// 倒れゼンマロイドの現在の位置

					// 目標座表の設定
					MOVE_ZENMAROID_ORDER sMoveZenmaroidOrder;
                    // Both SetOrder calls read current slots from the order list, so they must
                    // come before ChangeOrder rewrites it.
                    sMoveZenmaroidOrder = SetOrder(side, RegularIndexList[i], iMoveOrderReliveZenmaroid);
					m_sMoveList.Add(sMoveZenmaroidOrder);	// 移動リストに追加
					sMoveZenmaroidOrder = SetOrder(side, iReliveZenmaroidIdx, iMoveOrderRegularZenmaroid);
                    m_sMoveList.Add(sMoveZenmaroidOrder);	// 移動リストに追加

					// ChangeOrder is applied after each pair, so the next pair's slot lookups see
					// the updated order; rewriting earlier entries again writes the same values.
					ChangeOrder(side);	// 座表を更新

                    // Each reserve is consumed once; when the list empties, the remaining
                    // first-list entries are left in place.
                    RelieveIndexList.RemoveAt(0);	// 対象がいなくなったので削除
                    QuestCommon.ShowZenmaroidBase(side, iReliveZenmaroidIdx, true);
                    // CONTINUE means at least one swap was planned, and it selects the timing
                    // setup below.
                    result = Q_GAME_STATE_RET.CONTINUE;
                }
            }
			QuestCommon.SetZenmaroidDepth(side);
        }

		// 移動開始設定
		if (Q_GAME_STATE_RET.CONTINUE == result)
		{
			m_fZenmaroidMoveStartSec = QuestCommon.m_fTimerSec;
			m_fZenmaroidMoveEndSec = m_fZenmaroidMoveStartSec + 0.5f;
		}

        return result;
    }
	#endregion


    /// <summary>
    /// Start of the animation window, set from QuestCommon.m_fTimerSec whenever a move is planned.
    /// </summary>
    private static float m_fZenmaroidMoveStartSec = 0;

	#region InitRelive
	/*
		リバイブルーチン
	 */
    public static Q_GAME_STATE_RET InitRelive(int iSide, int iReliveZenmaroidIdx)
    {
        Q_GAME_STATE_RET result = Q_GAME_STATE_RET.NEXT;
        m_sMoveList = new List<MOVE_ZENMAROID_ORDER>();

		// 対象を変更する可能性を捜査するためにORDER順にチェック
		int iTargetZenmaroidIdx = -1;
		int i;
		// Looks at slots 0 to 2 for the first index that is not alive; if slots 0 to 2 hold 0, 1
		// and 2 and index 1 is down, the loop breaks with target 1.
		for (i = 0; i < 3; i++)
		{
			iTargetZenmaroidIdx = QuestCommon.GetZenmaroidIdxFromOrder(iSide, i);
			if (!QuestCommon.IsAlive(iSide, iTargetZenmaroidIdx))
			{
				break;
			}
		}
        // When slots 0 to 2 are all alive, it falls back to scanning the alive list from its end
        // and takes the first index greater than the revived one, or keeps -1 if there is none.
        if (i == 3)
        {
			iTargetZenmaroidIdx = -1;
            List<int> OtherIndexList = QuestCommon.GetAliveList(iSide, true, QuestCommon.CHECK_ORDER.REGULAR, false);
            for (int i2 = (OtherIndexList.Count - 1); i2 >= 0; i2--)
            {
                if (iReliveZenmaroidIdx < OtherIndexList[i2])
                {
                    iTargetZenmaroidIdx = OtherIndexList[i2];
                    break;
                }
            }
        }

        // With no target, the move list stays empty and NEXT is returned, so Do is not needed.
        if (iTargetZenmaroidIdx != -1)
        {
			int iMoveOrderTruer = QuestCommon.GetZenmaroidOrderFromIdx(iSide, iReliveZenmaroidIdx);

            // 目標座表の設定
            MOVE_ZENMAROID_ORDER sMoveZenmaroidOrder;
            sMoveZenmaroidOrder = SetOrder(iSide, iTargetZenmaroidIdx, iMoveOrderTruer);
            m_sMoveList.Add(sMoveZenmaroidOrder);	// 移動リストに追加
			// This is still read before ChangeOrder, so it is the target's current slot even
			// though SetOrder was just called for it.
			int iMoveOrderTarget = QuestCommon.GetZenmaroidOrderFromIdx(iSide, iTargetZenmaroidIdx);
            sMoveZenmaroidOrder = SetOrder(iSide, iReliveZenmaroidIdx, iMoveOrderTarget);
            m_sMoveList.Add(sMoveZenmaroidOrder);	// 移動リストに追加

			ChangeOrder(iSide);	// 座表を更新

			QuestCommon.ShowZenmaroidBase(iSide, iReliveZenmaroidIdx, true);
			// The revived unit's object is deactivated while its base is shown, before the swap
			// animation.
			QuestObj.goZenmaroid[iSide, iReliveZenmaroidIdx].SetActive(false);
			QuestCommon.SetZenmaroidDepth(iSide);

			m_fZenmaroidMoveStartSec = QuestCommon.m_fTimerSec;
			m_fZenmaroidMoveEndSec = m_fZenmaroidMoveStartSec + 0.5f;
			result = Q_GAME_STATE_RET.CONTINUE;
        }

        return result;
    }
	#endregion

	#region InitContinue
	/*
		缶無い可能ルーチン
		死んでいる場合は透明ベースで配置
	 */
	public static Q_GAME_STATE_RET InitContinue()
	{
		Q_GAME_STATE_RET result = Q_GAME_STATE_RET.NEXT;
		m_sMoveList = new List<MOVE_ZENMAROID_ORDER>();

		// Each ally slot holding an index other than its own gets a move back to slot number equal
		// to its index; for example, index 4 in slot 1 gives SetOrder(0,4,4), and ChangeOrder
		// writes list[4]=4.
		for (int order = 0; order < 6; order++)
		{
			int iZenmaroidIdx = QuestCommon.GetZenmaroidIdxFromOrder((int)SIDE.ALLY, order);
			if (-1 != iZenmaroidIdx)
			{
				// Down units among indices 0 to 2 get their base shown and their object
				// deactivated.
				if (iZenmaroidIdx <= 2)
				{
					if (!QuestCommon.IsAlive(0, iZenmaroidIdx))
					{
						QuestCommon.ShowZenmaroidBase(0, iZenmaroidIdx, true);
						QuestObj.goZenmaroid[0, iZenmaroidIdx].SetActive(false);
					}
				}

				if (iZenmaroidIdx != order)
				{
					MOVE_ZENMAROID_ORDER sMoveZenmaroidOrder = SetOrder(0, iZenmaroidIdx, iZenmaroidIdx);
					m_sMoveList.Add(sMoveZenmaroidOrder);
					result = Q_GAME_STATE_RET.CONTINUE;
				}
			}
		}

		// 移動開始設定
		if (Q_GAME_STATE_RET.CONTINUE == result)
		{
			ChangeOrder(0);
			QuestCommon.SetZenmaroidDepth(0);

			m_fZenmaroidMoveStartSec = QuestCommon.m_fTimerSec;
			m_fZenmaroidMoveEndSec = m_fZenmaroidMoveStartSec + 0.5f;
		}

		return result;
	}
	#endregion

    //----------------------------------------------------------------

	#region Do
    public static Q_GAME_STATE_RET Do()
    {
        Q_GAME_STATE_RET result = Q_GAME_STATE_RET.CONTINUE;

        if (QuestTimer.IsBetween(m_fZenmaroidMoveStartSec, m_fZenmaroidMoveEndSec))
        {
            // The progress fraction comes from GetPercent over the window, and it drives each base
            // from posZenmaroidBaseInit at its from slot to the destination stored by SetOrder.
            float timerPer = oCommon.GetPercent(QuestCommon.m_fTimerSec, m_fZenmaroidMoveStartSec, m_fZenmaroidMoveEndSec, oCommon.ACCEL.REDUCE, 1);

            for (int i = 0; i < m_sMoveList.Count; i++)
            {
                oCommon.MoveObject(QuestObj.goZenmaroidBase[m_sMoveList[i].iSide, m_sMoveList[i].iZenmaroidIdx], timerPer,
                    QuestObj.posZenmaroidBaseInit[m_sMoveList[i].iSide, m_sMoveList[i].iZenmaroidOrderFrom].x, QuestObj.posZenmaroidBaseInit[m_sMoveList[i].iSide, m_sMoveList[i].iZenmaroidOrderFrom].y,
                    QuestObj.posZenmaroidBase[m_sMoveList[i].iSide, m_sMoveList[i].iZenmaroidIdx].x, QuestObj.posZenmaroidBase[m_sMoveList[i].iSide, m_sMoveList[i].iZenmaroidIdx].y);
				// The status display is repositioned every frame so it follows its moving base.
				QuestCommon.SetZenmaroidStatusPos(m_sMoveList[i].iSide, m_sMoveList[i].iZenmaroidIdx);
            }
        }
        else if (QuestTimer.IsBetween(m_fZenmaroidMoveEndSec))
        {
			for (int side = 0; side < 2; side++)
			{
				for (int i = 0; i < m_sMoveList.Count; i++)
				{
					// Bases whose destination slot is 3 or higher are hidden when the move ends.
					if (m_sMoveList[i].iZenmaroidOrderTo >= 3)
					{
						QuestCommon.ShowZenmaroidBase(m_sMoveList[i].iSide, m_sMoveList[i].iZenmaroidIdx, false);
					}
					oCommon.SetObjectPos(QuestObj.goZenmaroidBase[m_sMoveList[i].iSide, m_sMoveList[i].iZenmaroidIdx],
											QuestObj.posZenmaroidBase[m_sMoveList[i].iSide, m_sMoveList[i].iZenmaroidIdx].x,
											QuestObj.posZenmaroidBase[m_sMoveList[i].iSide, m_sMoveList[i].iZenmaroidIdx].y);
					QuestCommon.SetZenmaroidStatusPos(m_sMoveList[i].iSide, m_sMoveList[i].iZenmaroidIdx);
				}
			}
			// Returned only after every base in the list has been snapped to its destination.
			result = Q_GAME_STATE_RET.NEXT;
        }

        return result;
    }
	#endregion

    #region 汎用
    //----------------------------------------------------------------

    public static MOVE_ZENMAROID_ORDER SetOrder(int iSide, int iZenmaroidIdx, int iZenmaroidOrderTo)
    {
        MOVE_ZENMAROID_ORDER sMoveZenmaroidOrder = new MOVE_ZENMAROID_ORDER();
        sMoveZenmaroidOrder.iSide = iSide;
        sMoveZenmaroidOrder.iZenmaroidIdx = iZenmaroidIdx;
        sMoveZenmaroidOrder.iZenmaroidOrderFrom = QuestCommon.GetZenmaroidOrderFromIdx(iSide, iZenmaroidIdx);
        sMoveZenmaroidOrder.iZenmaroidOrderTo = iZenmaroidOrderTo;

        QuestObj.posZenmaroidBase[iSide, iZenmaroidIdx] = QuestObj.posZenmaroidBaseInit[iSide, iZenmaroidOrderTo];
        Debug.Log("SetOrder(" + iSide + "," + iZenmaroidIdx + "," + iZenmaroidOrderTo + ")");

		QuestCommon.SetZenmaroidStatusPosByOrder(iSide, iZenmaroidIdx, iZenmaroidOrderTo);

        return sMoveZenmaroidOrder;
    }

    /// <summary>
    /// 座表を更新
    /// </summary>
    /// <param name="iSide"></param>
    public static void ChangeOrder(int iSide)
    {
        for (int i = 0; i < m_sMoveList.Count; i++)
        {
            if (m_sMoveList[i].iSide == iSide)
            {
                Debug.Log("ChangeOrder(" + iSide + "," + m_sMoveList[i].iZenmaroidOrderTo + ") <-" + m_sMoveList[i].iZenmaroidIdx);
                QuestCommon.m_iZenmaroidOrderList[m_sMoveList[i].iSide][m_sMoveList[i].iZenmaroidOrderTo] = m_sMoveList[i].iZenmaroidIdx;
            }
        }
		string sLog = "order:";
		for (int i = 0; i < QuestCommon.m_iZenmaroidOrderList[iSide].Count; i++)
		{
			sLog += "" + QuestCommon.m_iZenmaroidOrderList[iSide][i] + ",";
		}
		Debug.Log("ChangeOrder(" + iSide + ") " + sLog);
    }
    //----------------------------------------------------------------
    #endregion
}
