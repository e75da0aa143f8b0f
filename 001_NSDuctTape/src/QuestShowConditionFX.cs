/*
 * Queues and plays condition effects for each zenmaroid. These are a stat up or down flash with a
 * sound, and condition icons that slide and fade in, out, or swap. Init must run first, because it
 * creates and clears the queue. Add and Remove then merge requests into one entry per side and
 * zenmaroid pair, timed from QuestCommon.m_fTimerSec plus an optional delay. Do is called each
 * frame: the first call runs SetIconMove, and later calls start, animate and finish each timed
 * effect and drop the finished ones. Do returns NEXT once the queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestShowConditionFX
{
	/// <summary>
	/// Chooses between the one-time SetIconMove step and the per-frame playback.
	/// </summary>
	static STATE m_eDoState;

	/// <summary>
	/// Pending effects, holding at most one entry per side and zenmaroid pair, because Add and
	/// Remove reuse an existing entry.
	/// </summary>
	public static List<Q_CONDITION_FX> m_sConditionFXList = null;

	/// <summary>
	/// The list is created once and then cleared on every call. Resetting m_eDoState makes the next
	/// Do start with SetIconMove.
	/// </summary>
	public static void Init()
	{
		if (m_sConditionFXList == null) {
			m_sConditionFXList = new List<Q_CONDITION_FX>();
		}
		m_sConditionFXList.Clear();

		m_eDoState = STATE.SetIconMove;
	}

	/// <summary>
	/// Drops any pending effects and queues a single condition gain.
	/// </summary>
	public static void InitAndAdd(int iDstSide, int iDstZenmaroidIdx, Q_CONDITION_TYPE eType, Q_COLOR_CODE eColorCode, float fValue, int iRestTurn)
	{
		Init();
		Add(iDstSide, iDstZenmaroidIdx, eType, eColorCode, fValue, iRestTurn);
	}

	/// <summary>
	/// Drops any pending effects and queues a single condition loss.
	/// </summary>
	public static void InitAndRemove(int iDstSide, int iDstZenmaroidIdx, Q_CONDITION_TYPE eType)
	{
		Init();
		Remove(iDstSide, iDstZenmaroidIdx, eType);
	}

	public static void Add(int iSide, int iZenmaroidIdx, Q_CONDITION_TYPE eType, Q_COLOR_CODE eColorCode, float fValue, int iRestTurn)
	{
		Add(iSide, iZenmaroidIdx, eType, eColorCode, fValue, iRestTurn, 0.0f);
	}

	/// <summary>
	/// The timing comes from the timer and the delay. With the timer at 10 and a delay of 0, the
	/// flash runs from 10 to 12 and the icon animates from 10.5 to 11.5.
	/// </summary>
	public static void Add(int iSide, int iZenmaroidIdx, Q_CONDITION_TYPE eType, Q_COLOR_CODE eColorCode, float fValue, int iRestTurn, float fStartDelaySec)
	{
		Debug.Log("QuestShowConditionFX.Add(" + iSide + "," + iZenmaroidIdx + "," + eType + "," + eColorCode + "," + fValue + "," + iRestTurn + ")");

		Q_CONDITION_FX sFX;
		// Reuses the entry for this side and zenmaroid if one is queued, so several conditions in
		// one batch share a single entry.
		int iShowConditionFXListIdx = GetShowConditionFXListIdx(iSide, iZenmaroidIdx);
		if (iShowConditionFXListIdx == -1) {
			sFX = new Q_CONDITION_FX();
			sFX.iSide = iSide;
			sFX.iZenmaroidIdx = iZenmaroidIdx;
			sFX.sZenmaroidFXList = new List<Q_CONDITION_ZENMAROID_FX>();
			sFX.sIconFXList = new List<Q_CONDITION_ICON_FX>();
		} else {
			sFX = m_sConditionFXList[iShowConditionFXListIdx];
		}

		// There is only one flash per direction for each zenmaroid. A second up-type condition in
		// the same batch neither adds a flash nor moves the first one's timing.
		bool bParamUp = IsParamUp(eType);
		int iZenmaroidFXListIdx = GetZenmaroidFXListIdx(sFX.sZenmaroidFXList, bParamUp);
		if (iZenmaroidFXListIdx == -1) {
			Q_CONDITION_ZENMAROID_FX sZenmaroidFX;
			sZenmaroidFX = new Q_CONDITION_ZENMAROID_FX();
			sZenmaroidFX.bParamUp = bParamUp;
			sZenmaroidFX.fStartSec = QuestCommon.m_fTimerSec + fStartDelaySec;
			sZenmaroidFX.fEndSec = QuestCommon.m_fTimerSec + fStartDelaySec + 2.0f;
			sZenmaroidFX.bFXStartDone = false;
			sFX.sZenmaroidFXList.Add(sZenmaroidFX);
		}

		Q_CONDITION_ICON_ACT eAct;
		// The icon appears if the zenmaroid does not yet hold this condition, and is replaced if
		// it does. An icon entry already queued for this type keeps its earlier act; only its
		// colour and timing are renewed.
		int iConditionListIdx = QuestSkill.GetConditionListIdx(iSide, iZenmaroidIdx, eType);
		if (iConditionListIdx == -1) {
			eAct = Q_CONDITION_ICON_ACT.appear;
		} else {
			eAct = Q_CONDITION_ICON_ACT.replace;
		}

		Q_CONDITION_ICON_FX sIconFX;
		int iIconFXListIdx = GetIconFXListIdx(sFX.sIconFXList, eType);
		if (iIconFXListIdx == -1) {
			sIconFX = new Q_CONDITION_ICON_FX();
			sIconFX.eType = eType;
			sIconFX.act = eAct;
		} else {
			sIconFX = sFX.sIconFXList[iIconFXListIdx];
		}

		sIconFX.color = eColorCode;
		// The icon starts 0.5 s after the flash and lasts 1 s.
		sIconFX.fStartSec = QuestCommon.m_fTimerSec + fStartDelaySec + 0.5f;
		sIconFX.fEndSec = QuestCommon.m_fTimerSec + fStartDelaySec + 1.5f;
		sIconFX.bFXStartDone = false;
		// An existing icon entry is written back at the same index, so the order of the list is
		// kept.
		if (iIconFXListIdx == -1) {
			sFX.sIconFXList.Add(sIconFX);
		} else {
			sFX.sIconFXList.RemoveAt(iIconFXListIdx);
			sFX.sIconFXList.Insert(iIconFXListIdx, sIconFX);
		}

		// An existing entry is written back in place, so entries keep their queue position.
		if (iShowConditionFXListIdx == -1) {
			m_sConditionFXList.Add(sFX);
		} else {
			m_sConditionFXList.RemoveAt(iShowConditionFXListIdx);
			m_sConditionFXList.Insert(iShowConditionFXListIdx, sFX);
		}
	}

	public static void Remove(int iSide, int iZenmaroidIdx, Q_CONDITION_TYPE eType)
	{
		Remove(iSide, iZenmaroidIdx, eType, 0.0f);
	}

	/// <summary>
	/// Queues a 1 s disappear animation with no flash and no 0.5 s offset. A pending appear or
	/// replace for the same type is turned into a disappear.
	/// </summary>
	public static void Remove(int iSide, int iZenmaroidIdx, Q_CONDITION_TYPE eType, float fStartDelaySec)
	{
		Debug.Log("QuestShowConditionFX.Remove(" + iSide + "," + iZenmaroidIdx + "," + eType + ")");

		Q_CONDITION_FX sFX;
		int iShowConditionFXListIdx = GetShowConditionFXListIdx(iSide, iZenmaroidIdx);
		if (iShowConditionFXListIdx == -1) {
			sFX = new Q_CONDITION_FX();
			sFX.iSide = iSide;
			sFX.iZenmaroidIdx = iZenmaroidIdx;
			sFX.sZenmaroidFXList = new List<Q_CONDITION_ZENMAROID_FX>();
			sFX.sIconFXList = new List<Q_CONDITION_ICON_FX>();
		} else {
			sFX = m_sConditionFXList[iShowConditionFXListIdx];
		}

		Q_CONDITION_ICON_FX sIconFX;
		int iIconFXListIdx = GetIconFXListIdx(sFX.sIconFXList, eType);
		if (iIconFXListIdx == -1) {
			sIconFX = new Q_CONDITION_ICON_FX();
			sIconFX.eType = eType;
		} else {
			sIconFX = sFX.sIconFXList[iIconFXListIdx];
		}

		sIconFX.act = Q_CONDITION_ICON_ACT.disappear;
		sIconFX.fStartSec = QuestCommon.m_fTimerSec + fStartDelaySec;
		sIconFX.fEndSec = QuestCommon.m_fTimerSec + fStartDelaySec + 1.0f;
		if (iIconFXListIdx == -1) {
			sFX.sIconFXList.Add(sIconFX);
		} else {
			sFX.sIconFXList.RemoveAt(iIconFXListIdx);
			sFX.sIconFXList.Insert(iIconFXListIdx, sIconFX);
		}

		if (iShowConditionFXListIdx == -1) {
			m_sConditionFXList.Add(sFX);
		} else {
			m_sConditionFXList.RemoveAt(iShowConditionFXListIdx);
			m_sConditionFXList.Insert(iShowConditionFXListIdx, sFX);
		}
	}

	enum STATE
	{
		SetIconMove = 0,
		Do,
	};

	/// <summary>
	/// The first call only runs SetIconMove. Later calls drive every queued effect from the shared
	/// timer.
	/// </summary>
	public static Q_GAME_STATE_RET Do()
	{
		Q_GAME_STATE_RET eRet = Q_GAME_STATE_RET.CONTINUE;

		switch (m_eDoState) {

		case STATE.SetIconMove:
			SetIconMove();
			m_eDoState = STATE.Do;
			break;

		default:

			for (int i = 0; i < m_sConditionFXList.Count; i++) {

				Q_CONDITION_FX sFX = m_sConditionFXList[i];

				for (int j = 0; j < sFX.sZenmaroidFXList.Count; j++) {

					Q_CONDITION_ZENMAROID_FX sZenmaroidFX = sFX.sZenmaroidFXList[j];

					// Inside the flash window, the effect is switched on and its sound played
					// once, with bFXStartDone guarding against repeats.
					if (QuestTimer.IsBetween(sZenmaroidFX.fStartSec, sZenmaroidFX.fEndSec) == true) {

						if (sZenmaroidFX.bFXStartDone == false) {

							sZenmaroidFX.bFXStartDone = true;
							sFX.sZenmaroidFXList.RemoveAt(j);
							sFX.sZenmaroidFXList.Insert(j, sZenmaroidFX);

							if (sZenmaroidFX.bParamUp == true) {
								QuestFX.Activate(QuestFX.goParamUp[sFX.iSide, sFX.iZenmaroidIdx], true);
								ManagerSFX.Play(DataSFX.content.s30_statusUp);
							} else {
								QuestFX.Activate(QuestFX.goParamDown[sFX.iSide, sFX.iZenmaroidIdx], true);
								ManagerSFX.Play(DataSFX.content.s31_statusDown);
							}

						}

					} else if (QuestTimer.IsBetween(sZenmaroidFX.fEndSec) == true) {

						// When the check on fEndSec passes, the flash object is switched off and
						// the flash entry dropped.
						if (sZenmaroidFX.bParamUp == true) {
							QuestFX.Activate(QuestFX.goParamUp[sFX.iSide, sFX.iZenmaroidIdx], false);
						} else {
							QuestFX.Activate(QuestFX.goParamDown[sFX.iSide, sFX.iZenmaroidIdx], false);
						}
						sFX.sZenmaroidFXList.RemoveAt(j);

					}
				}

				for (int j = 0; j < sFX.sIconFXList.Count; j++) {

					Q_CONDITION_ICON_FX sIconFX = sFX.sIconFXList[j];

					// The icon object is looked up by side, zenmaroid and condition type. Its rest
					// position is looked up by side and type only.
					int iTypeIdx = (int)sIconFX.eType;
					GameObject goCondition = QuestObj.goCondition[sFX.iSide, sFX.iZenmaroidIdx, iTypeIdx];
					string strSpriteName = GetIconSpriteName(sIconFX);

					switch (sIconFX.act) {

					case Q_CONDITION_ICON_ACT.appear:

						// Appear slides the icon up from 36 below its rest position and fades it
						// in, using the REDUCE easing between fStartSec and fEndSec.
						if (QuestTimer.IsBetween(sIconFX.fStartSec, sIconFX.fEndSec) == true) {

							// The icon is activated and given its sprite once, at the start of the
							// window.
							if (sIconFX.bFXStartDone == false) {

								sIconFX.bFXStartDone = true;
								sFX.sIconFXList.RemoveAt(j);
								sFX.sIconFXList.Insert(j, sIconFX);

								goCondition.SetActive(true);
								oCommon.SetUISprite(goCondition, strSpriteName);

							}

							float fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, sIconFX.fStartSec, sIconFX.fEndSec, oCommon.ACCEL.REDUCE, 1);
							oCommon.MoveObject(goCondition, fPercent, QuestObj.posCondition[sFX.iSide, iTypeIdx].x, QuestObj.posCondition[sFX.iSide, iTypeIdx].y - 36f, QuestObj.posCondition[sFX.iSide, iTypeIdx].x, QuestObj.posCondition[sFX.iSide, iTypeIdx].y);
							oCommon.SetUISpriteColor(goCondition, 1.0f, 1.0f, 1.0f, fPercent);

						} else if (QuestTimer.IsBetween(sIconFX.fEndSec) == true) {

							// Snaps to full opacity at the rest position so the final frame is
							// exact, then drops the icon entry.
							oCommon.SetUISpriteColor(goCondition, 1.0f, 1.0f, 1.0f, 1.0f);
							oCommon.SetObjectPos(goCondition, QuestObj.posCondition[sFX.iSide, iTypeIdx].x, QuestObj.posCondition[sFX.iSide, iTypeIdx].y);

							sFX.sIconFXList.RemoveAt(j);

						}
						break;

					case Q_CONDITION_ICON_ACT.disappear:

						// Disappear is the reverse of appear: the icon slides down 36 and fades
						// out.
						if (QuestTimer.IsBetween(sIconFX.fStartSec, sIconFX.fEndSec) == true) {

							float fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, sIconFX.fStartSec, sIconFX.fEndSec, oCommon.ACCEL.REDUCE, 1);
							oCommon.MoveObject(goCondition, fPercent, QuestObj.posCondition[sFX.iSide, iTypeIdx].x, QuestObj.posCondition[sFX.iSide, iTypeIdx].y, QuestObj.posCondition[sFX.iSide, iTypeIdx].x, QuestObj.posCondition[sFX.iSide, iTypeIdx].y - 36f);
							oCommon.SetUISpriteColor(goCondition, 1.0f, 1.0f, 1.0f, 1.0f - fPercent);

						} else if (QuestTimer.IsBetween(sIconFX.fEndSec) == true) {

							oCommon.SetUISpriteColor(goCondition, 1.0f, 1.0f, 1.0f, 0.0f);
							oCommon.SetObjectPos(goCondition, QuestObj.posCondition[sFX.iSide, iTypeIdx].x, QuestObj.posCondition[sFX.iSide, iTypeIdx].y - 36f);

							// After the last frame the icon is hidden and its entry dropped.
							goCondition.SetActive(false);

							sFX.sIconFXList.RemoveAt(j);

						}
						break;

					case Q_CONDITION_ICON_ACT.replace:

						// The window is split at its midpoint. For example, 10.5 to 11.5 gives a
						// midpoint of 11.0: the old icon slides down and fades until 11.0, then
						// the new sprite slides up and fades in.
						float fHalfSec = sIconFX.fStartSec + (sIconFX.fEndSec - sIconFX.fStartSec) / 2f;

						if (QuestTimer.IsBetween(sIconFX.fStartSec, fHalfSec) == true) {

							float fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, sIconFX.fStartSec, fHalfSec, oCommon.ACCEL.REDUCE, 1);
							oCommon.MoveObject(goCondition, fPercent, QuestObj.posCondition[sFX.iSide, iTypeIdx].x, QuestObj.posCondition[sFX.iSide, iTypeIdx].y, QuestObj.posCondition[sFX.iSide, iTypeIdx].x, QuestObj.posCondition[sFX.iSide, iTypeIdx].y - 36f);
							oCommon.SetUISpriteColor(goCondition, 1.0f, 1.0f, 1.0f, 1.0f - fPercent);

						} else if (QuestTimer.IsBetween(fHalfSec, sIconFX.fEndSec) == true) {

							if (sIconFX.bFXStartDone == false) {

								sIconFX.bFXStartDone = true;
								sFX.sIconFXList.RemoveAt(j);
								sFX.sIconFXList.Insert(j, sIconFX);

								// The sprite is swapped only at the midpoint, so the old icon
								// stays visible during the first half.
								oCommon.SetUISprite(goCondition, strSpriteName);

							}

							float fPercent = oCommon.GetPercent(QuestCommon.m_fTimerSec, fHalfSec, sIconFX.fEndSec, oCommon.ACCEL.REDUCE, 1);
							oCommon.MoveObject(goCondition, fPercent, QuestObj.posCondition[sFX.iSide, iTypeIdx].x, QuestObj.posCondition[sFX.iSide, iTypeIdx].y - 36f, QuestObj.posCondition[sFX.iSide, iTypeIdx].x, QuestObj.posCondition[sFX.iSide, iTypeIdx].y);
							oCommon.SetUISpriteColor(goCondition, 1.0f, 1.0f, 1.0f, fPercent);

						} else if (QuestTimer.IsBetween(sIconFX.fEndSec) == true) {

							oCommon.SetUISpriteColor(goCondition, 1.0f, 1.0f, 1.0f, 1.0f);
							oCommon.SetObjectPos(goCondition, QuestObj.posCondition[sFX.iSide, iTypeIdx].x, QuestObj.posCondition[sFX.iSide, iTypeIdx].y);

							sFX.sIconFXList.RemoveAt(j);

						}
						break;

					default:
						// Any other act only snaps the icon into its rest position when the window
						// ends.
						if (QuestTimer.IsBetween(sIconFX.fEndSec) == true) {

							oCommon.SetUISpriteColor(goCondition, 1.0f, 1.0f, 1.0f, 1.0f);
							oCommon.SetObjectPos(goCondition, QuestObj.posCondition[sFX.iSide, iTypeIdx].x, QuestObj.posCondition[sFX.iSide, iTypeIdx].y);

							sFX.sIconFXList.RemoveAt(j);

						}
						break;

					}

				}

				// An entry with no flash and no icon left is dropped from the queue.
				if (sFX.sZenmaroidFXList.Count == 0 &&
					sFX.sIconFXList.Count == 0) {
					m_sConditionFXList.RemoveAt(i);
				}

			}
			break;
		}

		// An empty queue reports NEXT, including on the first call when nothing was queued.
		if (m_sConditionFXList.Count == 0) {
			eRet = Q_GAME_STATE_RET.NEXT;
		}

		return eRet;
	}

	public static void SetIconMove()
	{
	}

	/// <summary>
	/// The four cheer types count as stat up; every other type counts as stat down.
	/// </summary>
	public static bool IsParamUp(Q_CONDITION_TYPE eType)
	{
		switch (eType) {
		case Q_CONDITION_TYPE.cheer_attack:
		case Q_CONDITION_TYPE.cheer_graspability:
		case Q_CONDITION_TYPE.cheer_defence:
		case Q_CONDITION_TYPE.cheer_resilience:
			return true;
		default:
			break;
		}
		return false;
	}

	/// <summary>
	/// Builds "condition_", then "up_" or "down_", then the colour enum name.
	/// </summary>
	public static string GetIconSpriteName(Q_CONDITION_ICON_FX sIconFX)
	{
		string strSpriteName = "condition_";
		if (IsParamUp(sIconFX.eType) == true) {
			strSpriteName += "up_";
		} else {
			strSpriteName += "down_";
		}
		strSpriteName += sIconFX.color.ToString();
		return strSpriteName;
	}

	/// <summary>
	/// Linear search by side and zenmaroid index, returning -1 if there is no entry.
	/// </summary>
	static int GetShowConditionFXListIdx(int iSide, int iZenmaroidIdx)
	{
		for (int i=0; i<m_sConditionFXList.Count; i++) {
			if (m_sConditionFXList[i].iSide == iSide &&
				m_sConditionFXList[i].iZenmaroidIdx == iZenmaroidIdx) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the first flash with the given direction, or -1 if there is none.
	/// </summary>
	static int GetZenmaroidFXListIdx(List<Q_CONDITION_ZENMAROID_FX> sZenmaroidFXList, bool bParamUp)
	{
		for (int i=0; i<sZenmaroidFXList.Count; i++) {
			if (sZenmaroidFXList[i].bParamUp == bParamUp) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the first icon entry of the given type, or -1 if there is none.
	/// </summary>
	static int GetIconFXListIdx(List<Q_CONDITION_ICON_FX> sIconFXList, Q_CONDITION_TYPE eType)
	{
		for (int i=0; i<sIconFXList.Count; i++) {
			if (sIconFXList[i].eType == eType) {
				return i;
			}
		}
		return -1;
	}
}
