/*
 * Holds the static switches that debug buttons set and the battle code reads, and builds the debug
 * rows for swapping skills from the buttons registered in the scene. It also writes battle-state
 * and coefficient logs to the console and, through QuestCommon.ScreenLog, to the screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// デバッグボタンが切り替える設定値と、戦闘側が読むデバッグ用の処理。
/// </summary>
public class QuestDebug
{
	public enum CONDITION_SET { none, add, replace, remove }

	// スキル差し替えボタンの 1 パラメータ
	public class SKILL_PARAM
	{
		public GameObject	goParam;
		public int			iParamNo;
		public string		strParam;
	}
	// スキル差し替えボタンの 1 行（親の名前の先頭 2 文字が番号、その後がスキル種類）
	public class SKILL_ARM
	{
		public int					iSkillArmNo;
		public Q_SKILL.TYPE			skillType;
		public List<SKILL_PARAM>	param = new List<SKILL_PARAM>();
	}

	// 進行
	public static bool	pause;
	public static bool	logScreen;
	public static bool	logCoef;
	public static bool	effectTestOnlyMode;
	public static bool	effectLaunch;
	public static bool	showZenmaroidNo;

	// 戦闘
	public static int	alwaysAttackFirst = -1;		// -1:抽選 0:プレーヤー 1:敵
	/// <summary>
	/// The -1 defaults on the two fields around this one mean no override.
	/// </summary>
	public static bool	alwaysAirAssault;
	public static bool	alwaysSuperLimitBreak;
	public static int	enemyTargetOrder = -1;		// -1:狙い方針どおり

	// カットインの読み込み・表示を止める
	public static bool	noCutinCharacterLoad;
	public static bool	noCutinCharacterShow;
	public static bool	noCutinFrameShow;
	public static bool	noCutinZenmaroidLoad;
	public static bool	noCutinZenmaroidShow;

	// 攻撃エフェクト試験（side*10 + order）
	public static int									attackFXFrom = 0;
	public static int									attackFXTo = 10;
	public static int									attackFXShots = 1;
	public static Q_COLOR_CODE							attackColor = Q_COLOR_CODE.red;
	public static QuestFXSequencer.ATTACK_FROM_TYPE		attackFromType = QuestFXSequencer.ATTACK_FROM_TYPE.normal;

	// コンディション試験（conditionWhom は side*10 + idx）
	public static int				conditionWhom;
	/// <summary>
	/// One entry per condition type, indexed by the enum's value.
	/// </summary>
	public static CONDITION_SET[]	conditionSetList = new CONDITION_SET[Enum.GetValues(typeof(Q_CONDITION_TYPE)).Length];

	// スキル差し替え
	public static List<SKILL_ARM>	skillArms = new List<SKILL_ARM>();
	/// <summary>
	/// False until the first registration, which clears any rows left from earlier.
	/// </summary>
	public static bool				bSkillArmParamsInitDone;
	public static int				skillArmSetZenmaroidOrder;
	public static int				skillArmSetArmIdx;

	#region スキル差し替え
	// パラメータボタン（名前 "paramN"）を、親の行に登録する
	public static void AddSkillParam(GameObject goParam, string strParam)
	{
		// 前のシーンのボタン（破棄済み）が残っていれば作り直す
		if (!bSkillArmParamsInitDone || skillArms.Exists(s => s.param.Exists(p => p.goParam == null)))
		{
			skillArms.Clear();
			bSkillArmParamsInitDone = true;
		}
		string strRow = goParam.transform.parent.name;
		// Example: a parent named "12 Foo" gives row 12 and the type text "Foo". The first two
		// characters must be digits, or int.Parse throws.
		int iSkillArmNo = int.Parse(strRow.Substring(0, 2));
		int i = GetSkillArmIdx(iSkillArmNo);
		if (i == -1)
		{
			SKILL_ARM skillArm = new SKILL_ARM();
			skillArm.iSkillArmNo = iSkillArmNo;
			int iType = Array.IndexOf(Q_SKILL.TYPE_STR, strRow.Substring(2).Trim());
			// A type text not found in Q_SKILL.TYPE_STR becomes none.
			skillArm.skillType = (iType == -1) ? Q_SKILL.TYPE.none : (Q_SKILL.TYPE)iType;
			skillArms.Add(skillArm);
			i = skillArms.Count - 1;
		}
		SKILL_PARAM param = new SKILL_PARAM();
		param.goParam = goParam;
		// Reads only the single character after "param", so "param3" gives 3. Numbers of two or
		// more digits would keep only their first digit.
		param.iParamNo = int.Parse(goParam.name.Substring(5, 1));
		param.strParam = strParam;
		skillArms[i].param.Add(param);
	}
	public static void ReplaceSkillParam(GameObject goParam, string strParam)
	{
		foreach (SKILL_ARM skillArm in skillArms)
		{
			// Every row is searched, because the button's row is not known here. Buttons that were
			// never registered are ignored.
			SKILL_PARAM param = skillArm.param.Find(p => p.goParam == goParam);
			if (param != null) param.strParam = strParam;
		}
	}
	// 行番号から skillArms の添字（無ければ -1）
	public static int GetSkillArmIdx(int iSkillArmNo)
	{
		return skillArms.FindIndex(s => s.iSkillArmNo == iSkillArmNo);
	}
	// パラメータ番号の小さい順で iParamIdx 番目のものの添字
	public static int GetSkillArmParamIdx(int iSkillArmNo, int iParamIdx)
	{
		// The row must exist. Sorting a copy leaves registration order intact. Example: param
		// numbers [2,0,1] with iParamIdx 0 pick param 0, which is at list index 1.
		List<SKILL_PARAM> list = skillArms[GetSkillArmIdx(iSkillArmNo)].param;
		List<SKILL_PARAM> sorted = new List<SKILL_PARAM>(list);
		sorted.Sort((a, b) => a.iParamNo.CompareTo(b.iParamNo));
		return list.IndexOf(sorted[iParamIdx]);
	}
	#endregion

	#region ログ
	// 戦闘状態をログと画面ログに出す
	public static void LogState()
	{
		string str = "state=" + QuestCommon.m_eQuestState + " stage=" + QuestCommon.m_iStage + " turn=" + QuestCommon.m_iTurn
			+ " attackSide=" + QuestCommon.m_iAttackSide + " LB=" + QuestCommon.m_eLBState + "(" + QuestCommon.m_fLimitBreakGauge + ")"
			+ " cornered=" + QuestCommon.m_bEnemyCornered + " launch=" + QuestCommon.m_iLaunchLevelNow + "\n";
		// Orders holding -1 give a null unit and are skipped, and nothing is listed before the
		// order lists exist.
		for (int side = 0; side < 2 && QuestCommon.m_iZenmaroidOrderList != null; side++)
		{
			for (int order = 0; order < QuestCommon.m_iZenmaroidOrderList[side].Count; order++)
			{
				int idx = QuestCommon.GetZenmaroidIdxFromOrder(side, order);
				Q_ZENMAROID z = QuestCommon.GetZenmaroid(side, idx);
				if (z == null) continue;
				str += "[" + side + "," + idx + "] order=" + order + " " + z.zenmaroid_name + " hp=" + z.body._durability_now + "/" + z.body._durability_max;
				foreach (QuestSkill.CONDITION_DATA sData in QuestSkill.m_sCondition[side, idx])
				{
					str += " " + sData.eType + "(" + sData.value + "," + sData.restTurn + ")";
				}
				str += "\n";
			}
		}
		Debug.Log(str);
		QuestCommon.ScreenLog(str);
	}
	// 係数計算のログ（logCoef のときだけ QuestCalcCoef が出す）
	public static void ShowArmCoef(int iSide, int iZenmaroidIdx, int iArmIdx)
	{
		if (!logCoef) return;
		QuestCalcCoef.Graspability(iSide, iZenmaroidIdx, iArmIdx);
		List<int> iAliveList = QuestCommon.GetAliveList(1 - iSide, true, QuestCommon.CHECK_ORDER.REGULAR);
		if (iAliveList.Count > 0)
		{
			// The coefficient is shown against the first living front-row opponent in formation
			// order, and skipped when none is left.
			QuestCalcCoef.Attack(iSide, iZenmaroidIdx, iArmIdx, QuestCommon.m_bEnemyCornered, 1 - iSide, iAliveList[0]);
		}
	}
	public static void ShowBodyCoef(int iSide, int iZenmaroidIdx)
	{
		if (!logCoef) return;
		float fNow, fMax;
		// The outputs are unused here, since the call is made only for its logging.
		QuestCalcCoef.DurabilityNowAndMax(iSide, iZenmaroidIdx, out fNow, out fMax);
		QuestCalcCoef.Resilience(iSide, iZenmaroidIdx);
	}
	#endregion
}
