/*
 * Holds the shared state of a quest battle in static fields and the common helpers that read
 * QuestData and drive the scene objects in QuestObj. Units are reached by side and idx, and
 * m_iZenmaroidOrderList maps each formation order to an idx, with -1 marking an empty slot. Image
 * loading, sound loading and the screen log work through coroutines or counters started on
 * m_cQuestMain, so that object must be set first. Durability changes go through SetDurabilityNow,
 * which keeps HP between 0 and the maximum, and DrawHP animates from the backed-up value to the
 * current one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// クエスト戦闘の共有状態と、QuestData / QuestObj を扱う共通処理。
/// side は 0 がプレーヤー、1 が敵。idx はゼンマロイド番号（QuestData の並び）、order は陣形上の位置（0～2 が前衛、3～5 が控え）。
/// </summary>
public class QuestCommon
{
	public enum LB_STATE { none, btn_pressed, now }
	public enum LOSE_BECAUSE { none, enemyAttack, enemyArmSkill, playerAntiYellow, revengeHP_AfterPlayerArmSkill, revengeHP_AfterPlayerAttack }
	public enum CHECK_ORDER { ALL, REGULAR, RESERVER }

	public struct SELECTED_ARM
	{
		public int iZenmaroidIdx;
		public int iArmIdx;
	}

	public const int	SIDE_PLAYER	= 0;
	public const int	SIDE_ENEMY	= 1;
	public const int	ENEMY		= 1;
	public const bool	ALIVE		= true;
	// 前衛の数（order 0～2）
	private const int	REGULAR_NUM	= 3;
	private const int	SCREEN_LOG_LEN_MAX = 4000;

	// 状態
	public static QuestMain				m_cQuestMain;
	public static Q_GAME_STATE			m_eQuestState;
	public static Q_GAME_STATE_RET		m_eResult;
	public static LOSE_BECAUSE			m_eLoseBecause;
	public static LB_STATE				m_eLBState;
	public static bool					m_bPause;
	public static float					m_fDeltaTime;
	public static float					m_fTimerSec;
	public static List<GameObject>		m_objDestroyList;

	// ステージ・ターン
	public static int					m_iStage;
	public static int					m_iTurn;
	public static int					m_iTotalTurn;
	public static int					m_iTotalCombo;
	public static int					m_iTotalDeath;
	public static int					m_iTotalLB;
	public static bool					m_bEnemyCornered;
	public static bool					m_bBossBG;

	// 攻撃
	public static int					m_iFirstAttackSide;
	public static int					m_iAttackSide;
	/// <summary>
	/// Per-side arrays are indexed by SIDE_PLAYER or SIDE_ENEMY.
	/// </summary>
	public static int[]					m_iAttackTurn;
	public static int[]					m_iTargetZenmaroidIdx;
	public static int[]					m_iTurnHitNum;
	public static int[]					m_iTurnComboNum;
	public static float[]				m_fTeaming;
	public static bool[]				m_bOverCrushNow;
	public static bool					m_bFinishShotNow;
	public static bool					m_bSupporterAttackDone;
	public static bool					m_bLaunchedThisAttackTurn;
	public static int					m_iLaunchLevelNow;
	public static List<int>				m_iLaunchedAttackTurnList;
	/// <summary>
	/// For each side, the arms chosen to attack. The list position is the attack turn.
	/// </summary>
	public static List<SELECTED_ARM>[]	m_sSelectedArm;
	// [side][order] = idx
	public static List<int>[]			m_iZenmaroidOrderList;

	// リミットブレイク
	public static float					m_fLimitBreakGauge;
	public static float					m_fLimitBreakGaugeSecMax;
	public static bool					m_bSuperLimitBreak;

	// サウンド
	public static DataBGM.content		m_contentMainBGM;
	public static DataBGM.content		m_contentBossBGM;
	public static DataVoice.content		m_contentStartVoice;
	public static DataVoice.content		m_contentClearVoice;
	/// <summary>
	/// Count of finished sound loads, compared against m_iLoadedSoundMax, the count started.
	/// </summary>
	public static int					m_iLoadedSoundNum;
	public static int					m_iLoadedSoundMax;

	// スクリーンログ
	public static List<string>			m_strDebugList = new List<string>();
	/// <summary>
	/// Running total of the characters in m_strDebugList, kept so that ScreenLog can trim without
	/// summing again.
	/// </summary>
	public static int					m_iStrDebugLen;

	/// <summary>
	/// One flag per side and idx, up to six units per side. It is false while an image coroutine
	/// runs and true once it ends.
	/// </summary>
	private static bool[,]				m_bZenmaroidImageSet = new bool[2,6];

	#region ゼンマロイド取得
	private static List<Q_ZENMAROID> GetZenmaroidList(int iSide)
	{
		// Any side other than 0 reads the enemies of the current stage, m_iStage.
		return (iSide == 0) ? QuestData.heroes : QuestData.stages[m_iStage].enemies;
	}

	// 範囲外は null
	public static Q_ZENMAROID GetZenmaroid(int iSide, int iZenmaroidIdx)
	{
		List<Q_ZENMAROID> list = GetZenmaroidList(iSide);
		return (iZenmaroidIdx >= 0 && iZenmaroidIdx < list.Count) ? list[iZenmaroidIdx] : null;
	}
	public static Q_ZENMAROID_BODY GetZenmaroidBody(int iSide, int iZenmaroidIdx)
	{
		// Both this and GetZenmaroidArm need a valid idx, because GetZenmaroid returns null when
		// it is out of range.
		return GetZenmaroid(iSide, iZenmaroidIdx).body;
	}
	public static Q_ZENMAROID_ARM GetZenmaroidArm(int iSide, int iZenmaroidIdx, int iArmIdx)
	{
		return GetZenmaroid(iSide, iZenmaroidIdx).arms[iArmIdx];
	}
	// 攻撃順（m_sSelectedArm の番号）からアームを取得
	public static Q_ZENMAROID_ARM GetZenmaroidArm_ByAttackTurn(int iSide, int iAttackTurn)
	{
		SELECTED_ARM s = m_sSelectedArm[iSide][iAttackTurn];
		return GetZenmaroidArm(iSide, s.iZenmaroidIdx, s.iArmIdx);
	}
	#endregion

	#region 生存・並び
	public static bool IsAlive(int iSide, int iZenmaroidIdx)
	{
		Q_ZENMAROID z = GetZenmaroid(iSide, iZenmaroidIdx);
		// An idx out of range counts as dead, not as an error.
		return z != null && z.body._durability_now > 0.0f;
	}

	/// <summary>
	/// bAlive の生死に一致するゼンマロイド番号のリスト。eCheck で前衛／控え／全部を選ぶ。
	/// bByOrder が true なら order 順、false なら番号の小さい順。
	/// </summary>
	public static List<int> GetAliveList(int iSide, bool bAlive, CHECK_ORDER eCheck)
	{
		return GetAliveList(iSide, bAlive, eCheck, true);
	}
	public static List<int> GetAliveList(int iSide, bool bAlive, CHECK_ORDER eCheck, bool bByOrder)
	{
		List<int> orderList = m_iZenmaroidOrderList[iSide];
		// Order ranges: REGULAR reads orders 0–2, capped at the list length, RESERVER reads from 3
		// to the end, and ALL reads everything. With fewer than four orders, RESERVER yields an
		// empty list.
		int iFrom = (eCheck == CHECK_ORDER.RESERVER) ? REGULAR_NUM : 0;
		int iTo = (eCheck == CHECK_ORDER.REGULAR) ? Math.Min(REGULAR_NUM, orderList.Count) : orderList.Count;
		List<int> list = new List<int>();
		for (int order = iFrom; order < iTo; order++)
		{
			int idx = orderList[order];
			// Empty slots (-1) and indices outside the unit list are skipped. For example, orders
			// [4,-1,1] with REGULAR, alive, and both units living give [4,1], or [1,4] when
			// bByOrder is false.
			if (idx != -1 && GetZenmaroid(iSide, idx) != null && IsAlive(iSide, idx) == bAlive)
			{
				list.Add(idx);
			}
		}
		if (!bByOrder)
		{
			list.Sort();
		}
		return list;
	}
	public static int GetAliveCount(int iSide, bool bAlive, CHECK_ORDER eCheck)
	{
		return GetAliveList(iSide, bAlive, eCheck).Count;
	}
	public static bool IsSameAliveList(List<int> list1, List<int> list2)
	{
		// Lists are equal only with the same elements in the same order, so the same set in a
		// different order does not match.
		if (list1.Count != list2.Count) return false;
		for (int i = 0; i < list1.Count; i++)
		{
			if (list1[i] != list2[i]) return false;
		}
		return true;
	}

	// 空き位置は -1
	public static int GetZenmaroidIdxFromOrder(int iSide, int iOrder)
	{
		List<int> orderList = m_iZenmaroidOrderList[iSide];
		return (iOrder >= 0 && iOrder < orderList.Count) ? orderList[iOrder] : -1;
	}
	// 並びにいなければ -1
	public static int GetZenmaroidOrderFromIdx(int iSide, int iZenmaroidIdx)
	{
		return m_iZenmaroidOrderList[iSide].IndexOf(iZenmaroidIdx);
	}
	#endregion

	#region 選択アーム
	/// <summary>
	/// order の位置のゼンマロイドの iArmIdx が m_sSelectedArm の何番目（攻撃順）か。無ければ -1。
	/// bAfterLaunched は最後に発射した攻撃順より後だけを探す。bFromFirst は先頭から、false なら末尾から探す。
	/// </summary>
	public static int GetSelectedArm_AttackTurn(int iSide, int iZenmaroidOrder, int iArmIdx, bool bAfterLaunched, bool bFromFirst)
	{
		int iZenmaroidIdx = GetZenmaroidIdxFromOrder(iSide, iZenmaroidOrder);
		List<SELECTED_ARM> list = m_sSelectedArm[iSide];
		// With bAfterLaunched, only turns after the last one fired are searched. With nothing
		// fired, the search starts from 0.
		int iStart = bAfterLaunched ? GetLastLaunchedAttackTurn() + 1 : 0;
		for (int n = 0; n < list.Count - iStart; n++)
		{
			// Example: Count 5 with last launched turn 1 gives iStart 2 and n from 0 to 2, so a
			// forward search visits 2, 3, 4 and a backward search visits 4, 3, 2. Neither
			// direction goes below iStart.
			int i = bFromFirst ? iStart + n : list.Count - 1 - n;
			if (list[i].iZenmaroidIdx == iZenmaroidIdx && list[i].iArmIdx == iArmIdx)
			{
				return i;
			}
		}
		return -1;
	}
	// 最後に発射した攻撃順。無ければ -1
	public static int GetLastLaunchedAttackTurn()
	{
		int iCount = m_iLaunchedAttackTurnList.Count;
		return (iCount > 0) ? m_iLaunchedAttackTurnList[iCount - 1] : -1;
	}
	#endregion

	#region 耐久値
	public static void SetDurabilityNow(int iSide, int iZenmaroidIdx, float fValue)
	{
		Q_ZENMAROID_BODY body = GetZenmaroidBody(iSide, iZenmaroidIdx);
		// Example: max 100, now 30, adding -50 gives -20, which is clamped to 0.
		body._durability_now = Mathf.Clamp(fValue, 0.0f, body._durability_max);
	}
	public static void AddDurabilityNow(int iSide, int iZenmaroidIdx, float fValue)
	{
		SetDurabilityNow(iSide, iZenmaroidIdx, GetZenmaroidBody(iSide, iZenmaroidIdx)._durability_now + fValue);
	}
	// DrawHP の変化元
	public static void BackupDurabilityNow(int iSide, int iZenmaroidIdx)
	{
		Q_ZENMAROID_BODY body = GetZenmaroidBody(iSide, iZenmaroidIdx);
		body._durability_backup = body._durability_now;
	}

	/// <summary>
	/// HP バーと数値を描く。fPercent 0 でバックアップ値、1 で現在値。
	/// </summary>
	public static void DrawHP(int iSide, int iZenmaroidIdx, float fPercent)
	{
		Q_ZENMAROID_BODY body = GetZenmaroidBody(iSide, iZenmaroidIdx);
		// Example: backup 80, now 40, fPercent 0.5 draws 60, and with max 100 the bar fill is 0.6.
		// Any fPercent of 1 or more shows the current value exactly.
		float fHP = (fPercent >= 1.0f) ? body._durability_now : Mathf.Lerp(body._durability_backup, body._durability_now, fPercent);
		// A maximum of 0 draws an empty bar instead of dividing by zero.
		QuestObj.goHPBar[iSide, iZenmaroidIdx].GetComponent<UISprite>().fillAmount = (body._durability_max > 0.0f) ? fHP / body._durability_max : 0.0f;
		GameObject goNum = QuestObj.goHPNum[iSide, iZenmaroidIdx];
		bool bShowNum = (iSide == 0 || QuestConst.SHOW_ENEMY_HP_VALUE);
		goNum.SetActive(bShowNum);
		if (bShowNum)
		{
			// Rounding up keeps a unit with, say, 0.2 HP left from showing 0.
			QuestUISpriteNumber.Set(goNum, Mathf.CeilToInt(fHP));
		}
	}
	#endregion

	#region 表示
	// 土台・本体・ステータスの表示切替
	public static void ShowZenmaroidBase(int iSide, int iZenmaroidIdx, bool bShow)
	{
		QuestObj.goZenmaroidBase[iSide, iZenmaroidIdx].SetActive(bShow);
		QuestObj.goZenmaroid[iSide, iZenmaroidIdx].SetActive(bShow);
		QuestObj.goZenmaroidStatus[iSide, iZenmaroidIdx].SetActive(bShow);
	}

	// 本体・アーム画像を読み込む（完了は IsZenmaroidImageSet）
	public static void SetZenmaroidImage(int iSide, int iZenmaroidIdx)
	{
		// The flag is cleared before the coroutine starts, so a caller polling IsZenmaroidImageSet
		// waits for this load.
		m_bZenmaroidImageSet[iSide, iZenmaroidIdx] = false;
		m_cQuestMain.StartCoroutine(LoadZenmaroidImage(iSide, iZenmaroidIdx));
	}
	public static bool IsZenmaroidImageSet(int iSide, int iZenmaroidIdx)
	{
		return m_bZenmaroidImageSet[iSide, iZenmaroidIdx];
	}
	private static IEnumerator LoadZenmaroidImage(int iSide, int iZenmaroidIdx)
	{
		Q_ZENMAROID z = GetZenmaroid(iSide, iZenmaroidIdx);
		GameObject goLoading = QuestObj.goZenmaroidLoadingIcon[iSide, iZenmaroidIdx];
		goLoading.SetActive(z != null);
		for (int k = 0; z != null && k < 4; k++)
		{
			// [,,0]はBody、1～3はArm1～3
			string strPath = (k == 0) ? z.body.graph_overall : z.arms[k - 1].graph_overall;
			// A missing path leaves that part's texture unchanged and moves on to the next part.
			if (string.IsNullOrEmpty(strPath)) continue;
			LateResource res = new LateResource(strPath);
			yield return res;
			QuestObj.goZenmaroidParts[iSide, iZenmaroidIdx, k].GetComponent<UITexture>().mainTexture = res.GetGraphic();
		}
		goLoading.SetActive(false);
		// The flag is also set when the unit does not exist, so callers never wait on an empty
		// slot.
		m_bZenmaroidImageSet[iSide, iZenmaroidIdx] = true;
	}

	/// <summary>
	/// 手前（y が小さい位置）のゼンマロイドほど上に描く。部位同士の前後（depth の 1 の位）はそのまま。
	/// </summary>
	public static void SetZenmaroidDepth()
	{
		SetZenmaroidDepth(0);
		SetZenmaroidDepth(1);
	}
	public static void SetZenmaroidDepth(int iSide)
	{
		for (int idx = 0; idx < 6; idx++)
		{
			for (int k = 0; k < 4; k++)
			{
				UITexture tex = QuestObj.goZenmaroidParts[iSide, idx, k].GetComponent<UITexture>();
				// The unit's base depth replaces everything above the ones digit. Example: base y
				// 200 gives (1000-200)*10 = 8000, and a part depth of 4537 keeps its 7, becoming
				// 8007.
				tex.depth = GetZenmaroidDepth(iSide, idx) + tex.depth % 10;
			}
		}
	}
	private static int GetZenmaroidDepth(int iSide, int iZenmaroidIdx)
	{
		return (1000 - (int)QuestObj.posZenmaroidBase[iSide, iZenmaroidIdx].y) * 10;
	}
	// FX をそのゼンマロイドのすぐ手前に描く
	public static void SetZenmaroidFXDepth(int iSide, int iZenmaroidIdx, GameObject goFX)
	{
		foreach (Renderer r in goFX.GetComponentsInChildren<Renderer>(true))
		{
			// Base + 10 puts the effect above all four parts, whose depths use only base + 0 to 9.
			r.sortingOrder = GetZenmaroidDepth(iSide, iZenmaroidIdx) + 10;
		}
	}

	// ステータスを土台の位置に合わせる
	public static void SetZenmaroidStatusPos()
	{
		for (int side = 0; side < 2; side++)
		{
			for (int idx = 0; idx < 6; idx++)
			{
				SetZenmaroidStatusPos(side, idx);
			}
		}
	}
	public static void SetZenmaroidStatusPos(int iSide, int iZenmaroidIdx)
	{
		Transform tr = QuestObj.goZenmaroidStatus[iSide, iZenmaroidIdx].transform;
		Vector3 pos = QuestObj.goZenmaroidBase[iSide, iZenmaroidIdx].transform.position;
		tr.position = new Vector3(pos.x, pos.y, tr.position.z);
	}
	// 並び位置ごとのステータスのずらし（前衛 3 つ分、控えは order-3 と同じ）
	public static void SetZenmaroidStatusPosByOrder(int iSide, int iZenmaroidIdx, int iOrder)
	{
		// Order 4 uses offset slot 1, the same as order 1.
		QuestObj.goZenmaroidStatusPosByOrder[iSide, iZenmaroidIdx].transform.localPosition = QuestObj.posZenmaroidStatusPosByOrder[iSide, iOrder % 3];
	}
	public static void ShowZenmaroidStatusPos(bool bShow)
	{
		QuestObj.goZenmaroidStatusBase.SetActive(bShow);
	}

	// カラーマスク（チーミング演出の白飛び）
	public static void ActivateZenmaroidColorMask(int iSide, int iZenmaroidIdx, bool bActive)
	{
		GameObject goBase = QuestObj.goZenmaroidColorMaskBase[iSide, iZenmaroidIdx];
		goBase.SetActive(bActive);
		if (!bActive) return;
		for (int k = 0; k < 4; k++)
		{
			GameObject goPart = QuestObj.goZenmaroidParts[iSide, iZenmaroidIdx, k];
			GameObject goMask = QuestObj.goZenmaroidColorMaskParts[iSide, iZenmaroidIdx, k];
			// The mask copies the part's position, scale and texture so it covers the part
			// exactly, and sits 5 depth steps above it.
			goMask.transform.position = goPart.transform.position;
			goMask.transform.localScale = goPart.transform.localScale;
			UITexture mask = goMask.GetComponent<UITexture>();
			mask.mainTexture = goPart.GetComponent<UITexture>().mainTexture;
			mask.depth = goPart.GetComponent<UITexture>().depth + 5;
		}
		// Starts as fully transparent white. Callers fade it in through SetZenmaroidColorMask.
		SetZenmaroidColorMask(iSide, iZenmaroidIdx, new Color(1.0f, 1.0f, 1.0f, 0.0f));
	}
	public static void DeactivateZenmaroidColorMask(int iSide)
	{
		for (int idx = 0; idx < 6; idx++)
		{
			QuestObj.goZenmaroidColorMaskBase[iSide, idx].SetActive(false);
		}
	}
	public static void SetZenmaroidColorMask(int iSide, int iZenmaroidIdx, Color color)
	{
		for (int k = 0; k < 4; k++)
		{
			QuestObj.goZenmaroidColorMaskParts[iSide, iZenmaroidIdx, k].GetComponent<UITexture>().color = color;
		}
	}

	// 攻撃エフェクトの大きさ（0～2）。レア度で決める
	public static int GetAttackEffectSize(Q_ZENMAROID_ARM arm)
	{
		// Rarity 0–1 gives size 0, rarity 2–3 gives size 1, and rarity 4 or higher gives size 2.
		return (arm.rarity_no >= 4) ? 2 : (arm.rarity_no >= 2) ? 1 : 0;
	}
	#endregion

	#region ボタン
	public static void EnableBtn(GameObject goBtn, bool bEnable)
	{
		oCommon.EnableBtn(goBtn, bEnable);
	}
	public static void EnableLimitBreakBtn(bool bEnable)
	{
		EnableBtn(QuestObj.goBtnLimitBreak, bEnable);
	}
	// ゲージ満タンで、リミットブレイク中でも押下済みでもない
	public static bool IsLimitBreakBtnActivatable()
	{
		return m_fLimitBreakGauge >= 100.0f && m_eLBState == LB_STATE.none;
	}
	#endregion

	#region サウンド
	/// <summary>
	/// 効果音とボイスの読み込みを始める。m_iLoadedSoundNum が m_iLoadedSoundMax に達したら完了。
	/// </summary>
	public static void LoadSounds()
	{
		// The counters are reset before any coroutine starts. Unity runs each started coroutine up
		// to its first yield inside StartCoroutine, so m_iLoadedSoundMax already holds the full
		// count when this method returns, and a completion check cannot pass early.
		m_iLoadedSoundNum = 0;
		m_iLoadedSoundMax = 0;
		m_contentStartVoice = DataVoice.content.v16_startBoss;
		m_contentClearVoice = DataVoice.content.v12_resultExcellenct;
		foreach (DataSFX.content content in Enum.GetValues(typeof(DataSFX.content)))
		{
			m_cQuestMain.StartCoroutine(LoadSound(ManagerSFX.Load(content)));
		}
		DataVoice.content[] voices = { m_contentStartVoice, m_contentClearVoice, DataVoice.content.v15_meetBoss, DataVoice.content.v17_hpLost };
		foreach (DataVoice.content content in voices)
		{
			m_cQuestMain.StartCoroutine(LoadSound(ManagerVoice.Load(content)));
		}
	}
	private static IEnumerator LoadSound(IEnumerator load)
	{
		// The total is counted before the wait and the finished count after it, so loading is
		// complete when the two match.
		m_iLoadedSoundMax++;
		yield return m_cQuestMain.StartCoroutine(load);
		m_iLoadedSoundNum++;
	}
	// 読み込み数も数える。bPlay なら読み込み後に再生
	public static IEnumerator LoadBGM(DataBGM.content content, bool bPlay)
	{
		// BGM loads use the same counters, which raises the total needed for completion.
		yield return m_cQuestMain.StartCoroutine(LoadSound(ManagerBGM.Load(content)));
		if (bPlay)
		{
			ManagerBGM.Play(content);
		}
	}
	// クエストデータの曲名（パス・拡張子付きも可）から。知らない名前は OFF
	public static DataBGM.content GetBGM(string strMusic)
	{
		DataBGM.content content;
		// Example: "bgm/Boss01.ogg" becomes "Boss01", matched to the enum ignoring case. An empty
		// name fails to parse and gives OFF.
		string strName = string.IsNullOrEmpty(strMusic) ? string.Empty : System.IO.Path.GetFileNameWithoutExtension(strMusic);
		return Enum.TryParse(strName, true, out content) ? content : DataBGM.content.OFF;
	}
	#endregion

	// 画面ログ（古い行から捨てる）
	public static void ScreenLog(string str)
	{
		m_strDebugList.Add(str);
		m_iStrDebugLen += str.Length;
		// The oldest lines are dropped until the total is within 4000 characters, but the newest
		// line always stays, even if it alone is longer. The "\n" separators are not counted.
		while (m_iStrDebugLen > SCREEN_LOG_LEN_MAX && m_strDebugList.Count > 1)
		{
			m_iStrDebugLen -= m_strDebugList[0].Length;
			m_strDebugList.RemoveAt(0);
		}
		if (QuestObj.goScreenLog != null)
		{
			oCommon.SetUILabelText(QuestObj.goScreenLog, string.Join("\n", m_strDebugList.ToArray()));
		}
	}
}
