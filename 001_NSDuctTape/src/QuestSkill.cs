/*
 * Looks up skills and turns their string parameters into coefficients, and keeps per-unit
 * conditions, once-per-turn usage flags and comeback attack multipliers. Get finds the skill for
 * an owner (supporter, body or arm, with the cornered variant for enemies) and falls back to a
 * none skill. GetCoef returns the first numeric parameter only when the skill type matches and
 * IsTarget accepts the destination's colours. Charge helpers and conditions work on the skill
 * objects and on the [side, idx] arrays created by Init, so Init must run before any other call.
 * Condition lists keep at most one entry per type through AddCondition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// スキルと持続効果（コンディション）。
/// スキルの所有者は (side, idx, armIdx)：idx 6 はサポーター、armIdx 3（Q_ZENMAROID_JOB.NUM）はボディ（リーダースキル）。
/// スキルの param は、数値の 1 つ目が係数、2 つ目が副係数（持続ターン数など）。色名は対象の色の条件、
/// "body-color" の次の色名はボディ色の条件。
/// </summary>
public class QuestSkill
{
	/// <summary>
	/// One condition on a unit: its type, an optional colour, a body type, a value and the turns it
	/// has left.
	/// </summary>
	public struct CONDITION_DATA
	{
		public Q_CONDITION_TYPE	eType;
		public Q_COLOR_CODE		eColorCode;
		public Q_BODY_TYPE		eBodyType;
		public float			value;
		public int				restTurn;
	}

	// [side, idx]
	public static List<CONDITION_DATA>[,]	m_sCondition;
	// 1 ターンに 1 体 1 回までのスキル使用済み
	public static bool[,]					m_bArmUsed;
	// 攻撃力にそのまま掛ける値
	public static float[,]					m_fBurnupAttackCoef;

	/// <summary>
	/// Allocates 2 sides × 6 units; index 6, the supporter, has no slot in these arrays. Each
	/// attack multiplier starts at 1.0.
	/// </summary>
	public static void Init()
	{
		m_sCondition = new List<CONDITION_DATA>[2, 6];
		m_bArmUsed = new bool[2, 6];
		m_fBurnupAttackCoef = new float[2, 6];
		for (int side = 0; side < 2; side++)
		{
			for (int idx = 0; idx < 6; idx++)
			{
				m_sCondition[side, idx] = new List<CONDITION_DATA>();
				m_fBurnupAttackCoef[side, idx] = 1.0f;
			}
		}
		// 追い詰められ時スキルのチャージも通常スキル（QuestData.InitCurrentValues）と同じく空から
		List<Q_ZENMAROID> list = new List<Q_ZENMAROID>(QuestData.heroes);
		foreach (Q_STAGE stage in QuestData.stages)
		{
			list.AddRange(stage.enemies);
		}
		foreach (Q_ZENMAROID z in list)
		{
			foreach (Q_ZENMAROID_ARM arm in z.arms)
			{
				if (arm.cornered_skill != null)
				{
					// Resets the cornered skill on every hero and stage enemy: its maximum charge
					// becomes its configured prepare_count and its current charge becomes 0.
					arm.cornered_skill.prepare_count_max = arm.cornered_skill.prepare_count;
					arm.cornered_skill.prepare_count_now = 0;
				}
			}
		}
	}

	#region スキル
	public static Q_SKILL Get(int iSide, int iZenmaroidIdx, int iArmIdx)
	{
		return Get(iSide, iZenmaroidIdx, iArmIdx, false);
	}
	/// <summary>
	/// スキルが無ければ skill_type が none のスキルを返す。bCornered なら敵アームは追い詰められ時スキルを優先。
	/// </summary>
	public static Q_SKILL Get(int iSide, int iZenmaroidIdx, int iArmIdx, bool bCornered)
	{
		Q_SKILL skill = null;
		// A supporter skill exists only for side 0.
		if (iZenmaroidIdx == (int)Q_ZENMAROID_ID.supporter)
		{
			if (iSide == 0 && QuestData.supporter != null) skill = QuestData.supporter.skill;
		}
		else
		{
			Q_ZENMAROID z = QuestCommon.GetZenmaroid(iSide, iZenmaroidIdx);
			// Any arm index of 3 (Q_ZENMAROID_JOB.NUM) or more means the body skill; an arm index
			// beyond the arm list yields no skill.
			if (z != null && iArmIdx >= (int)Q_ZENMAROID_JOB.NUM)
			{
				skill = z.body.skill;
			}
			else if (z != null && iArmIdx < z.arms.Count)
			{
				Q_ZENMAROID_ARM arm = z.arms[iArmIdx];
				skill = (bCornered && iSide == 1 && arm.cornered_skill != null) ? arm.cornered_skill : arm.skill;
			}
		}
		// The fallback is a new object on every call, so charge changes made to it are never kept.
		// For example, ClearArmPrepareCount on a skill-less arm has no lasting effect.
		if (skill == null)
		{
			skill = new Q_SKILL();
			skill.skill_type = Q_SKILL.TYPE.none;
			// Four empty parameters hold no numbers and no colour names, so parameter loops find
			// nothing in them.
			skill.param = new List<string> { string.Empty, string.Empty, string.Empty, string.Empty };
		}
		return skill;
	}

	public static float GetCoef(Q_SKILL.TYPE eType, int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx, bool bEnemyCornered, int iDstSide, int iDstZenmaroidIdx, int iDstArmIdx)
	{
		return GetCoef(eType, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, bEnemyCornered, iDstSide, iDstZenmaroidIdx, iDstArmIdx, 0.0f);
	}
	public static float GetCoef(Q_SKILL.TYPE eType, int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx, bool bEnemyCornered, int iDstSide, int iDstZenmaroidIdx, int iDstArmIdx, float fDefault)
	{
		float fCoefSub;
		return GetCoef(eType, iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, bEnemyCornered, iDstSide, iDstZenmaroidIdx, iDstArmIdx, fDefault, out fCoefSub);
	}
	/// <summary>
	/// src のスキルが eType で、dst（アーム 0～2 またはボディ 3）が色条件に合えば係数を返す。合わなければ fDefault（副係数 0）。
	/// </summary>
	public static float GetCoef(Q_SKILL.TYPE eType, int iSrcSide, int iSrcZenmaroidIdx, int iSrcArmIdx, bool bEnemyCornered, int iDstSide, int iDstZenmaroidIdx, int iDstArmIdx, float fDefault, out float fCoefSub)
	{
		fCoefSub = 0.0f;
		Q_SKILL skill = Get(iSrcSide, iSrcZenmaroidIdx, iSrcArmIdx, bEnemyCornered);
		if (skill.skill_type != eType || !IsTarget(skill, iDstSide, iDstZenmaroidIdx, iDstArmIdx))
		{
			return fDefault;
		}
		List<float> values = new List<float>();
		foreach (string str in skill.param)
		{
			float f;
			if (float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) values.Add(f);
		}
		if (values.Count == 0) return fDefault;
		if (values.Count > 1) fCoefSub = values[1];
		return values[0];
	}
	/// <summary>
	/// Accepts a supporter or an absent unit outright. damage_antiyellow needs yellow on the body
	/// or the arm. Every other colour name must equal the body or the arm colour, and the name
	/// after "body-color" must equal the body colour. For example, {"red","body-color","blue"}
	/// accepts a red arm on a blue body.
	/// </summary>
	private static bool IsTarget(Q_SKILL skill, int iDstSide, int iDstZenmaroidIdx, int iDstArmIdx)
	{
		Q_ZENMAROID z = (iDstZenmaroidIdx == (int)Q_ZENMAROID_ID.supporter) ? null : QuestCommon.GetZenmaroid(iDstSide, iDstZenmaroidIdx);
		if (z == null) return true;
		Q_COLOR_CODE eBody = z.body.color_code;
		// The body index 3 or an out-of-range index gives none, so plain colour conditions must
		// then match the body.
		Q_COLOR_CODE eArm = (iDstArmIdx >= 0 && iDstArmIdx < Math.Min(z.arms.Count, (int)Q_ZENMAROID_JOB.NUM)) ? z.arms[iDstArmIdx].color_code : Q_COLOR_CODE.none;
		if (skill.skill_type == Q_SKILL.TYPE.damage_antiyellow && eBody != Q_COLOR_CODE.yellow && eArm != Q_COLOR_CODE.yellow) return false;
		for (int i = 0; i < skill.param.Count; i++)
		{
			if (skill.param[i] == "body-color")
			{
				if (i + 1 < skill.param.Count && GetColorCodeFromString(skill.param[++i]) != eBody) return false;
				continue;
			}
			Q_COLOR_CODE e = GetColorCodeFromString(skill.param[i]);
			if (e != Q_COLOR_CODE.none && e != eBody && e != eArm) return false;
		}
		return true;
	}

	// 色名（大文字小文字は問わない）。色でなければ none
	public static Q_COLOR_CODE GetColorCodeFromString(string str)
	{
		Q_COLOR_CODE e;
		if (string.IsNullOrEmpty(str) || !char.IsLetter(str[0]) || !Enum.TryParse(str, true, out e)) return Q_COLOR_CODE.none;
		return e;
	}

	// チャージを 1 進める（最大まで）
	public static void AddArmPrepareCount(int iSide, int iZenmaroidIdx, int iArmIdx, bool bCornered)
	{
		Q_SKILL skill = Get(iSide, iZenmaroidIdx, iArmIdx, bCornered);
		if (skill.skill_type != Q_SKILL.TYPE.none && skill.prepare_count_now < skill.prepare_count_max)
		{
			skill.prepare_count_now++;
		}
	}
	public static void ClearArmPrepareCount(int iSide, int iZenmaroidIdx, int iArmIdx, bool bCornered)
	{
		Get(iSide, iZenmaroidIdx, iArmIdx, bCornered).prepare_count_now = 0;
	}
	// 使用後、次の発動までを 0～2 ターン延ばす
	public static void AddRandomValueToPrepareCountMax(int iSide, int iZenmaroidIdx, int iArmIdx, bool bCornered)
	{
		// Adds 0, 1 or 2, because the integer Random.Range excludes its upper bound.
		Get(iSide, iZenmaroidIdx, iArmIdx, bCornered).prepare_count_max += UnityEngine.Random.Range(0, 3);
	}

	public static void ClearArmUsed()
	{
		Array.Clear(m_bArmUsed, 0, m_bArmUsed.Length);
	}

	// フリーズ：ボディごと、またはアームの色
	public static bool IsArmFreeze(int iSide, int iZenmaroidIdx, int iArmIdx)
	{
		Q_COLOR_CODE eArm = QuestCommon.GetZenmaroidArm(iSide, iZenmaroidIdx, iArmIdx).color_code;
		foreach (CONDITION_DATA sData in m_sCondition[iSide, iZenmaroidIdx])
		{
			if (sData.eType == Q_CONDITION_TYPE.freeze_body
			 || (sData.eType == Q_CONDITION_TYPE.freeze_color && sData.eColorCode == eArm)) return true;
		}
		return false;
	}

	/// <summary>
	/// 弾数増加スキル（iOwnerIdx はリーダー 0 かサポーター 6）を、その陣営の弾数制限のあるアームに足す。
	/// </summary>
	public static void BulletsExtend(int iSide, int iOwnerIdx)
	{
		for (int idx = 0; idx < 6; idx++)
		{
			Q_ZENMAROID z = QuestCommon.GetZenmaroid(iSide, idx);
			for (int armIdx = 0; z != null && armIdx < (int)Q_ZENMAROID_JOB.NUM; armIdx++)
			{
				Q_ZENMAROID_ARM arm = z.arms[armIdx];
				long lAdd = (long)GetCoef(Q_SKILL.TYPE.bullets_extend, iSide, iOwnerIdx, (int)Q_ZENMAROID_JOB.NUM, false, iSide, idx, armIdx, 0.0f);
				if (lAdd > 0 && arm.bullets > 0)
				{
					arm.bullets += lAdd;
					arm.bullets_now += lAdd;
				}
			}
		}
	}

	/// <summary>
	/// 背水の攻撃（ボディスキル burnup_attack）：係数 × 減った耐久の割合 だけ攻撃力が上がる。
	/// </summary>
	public static void UpdateBurnupAttackCoef(int iSide)
	{
		for (int idx = 0; idx < 6; idx++)
		{
			Q_ZENMAROID z = QuestCommon.GetZenmaroid(iSide, idx);
			float fCoef = GetCoef(Q_SKILL.TYPE.burnup_attack, iSide, idx, (int)Q_ZENMAROID_JOB.NUM, QuestCommon.m_bEnemyCornered, iSide, idx, (int)Q_ZENMAROID_JOB.NUM, 0.0f);
			float fLost = (z != null && z.body._durability_max > 0.0f) ? 1.0f - z.body._durability_now / z.body._durability_max : 0.0f;
			m_fBurnupAttackCoef[iSide, idx] = 1.0f + fCoef * fLost;
		}
	}
	#endregion

	#region コンディション
	// 無ければ -1
	public static int GetConditionListIdx(int iSide, int iZenmaroidIdx, Q_CONDITION_TYPE eType)
	{
		return m_sCondition[iSide, iZenmaroidIdx].FindIndex(s => s.eType == eType);
	}
	// 同じ種類があれば上書き
	public static void AddCondition(int iSide, int iZenmaroidIdx, Q_CONDITION_TYPE eType, Q_COLOR_CODE eColorCode, Q_BODY_TYPE eBodyType, float fValue, int iRestTurn)
	{
		CONDITION_DATA sData = new CONDITION_DATA();
		sData.eType = eType;
		sData.eColorCode = eColorCode;
		sData.eBodyType = eBodyType;
		sData.value = fValue;
		sData.restTurn = iRestTurn;
		int i = GetConditionListIdx(iSide, iZenmaroidIdx, eType);
		if (i == -1) m_sCondition[iSide, iZenmaroidIdx].Add(sData);
		else m_sCondition[iSide, iZenmaroidIdx][i] = sData;
	}
	public static void RemoveCondition(int iSide, int iZenmaroidIdx, Q_CONDITION_TYPE eType)
	{
		m_sCondition[iSide, iZenmaroidIdx].RemoveAll(s => s.eType == eType);
	}
	/// <summary>
	/// コンディションの値（無ければ 0）。色付きのコンディションは同じ色にだけ効く。eColorCode が none なら色を問わない。
	/// </summary>
	public static float GetCondition(int iSide, int iZenmaroidIdx, Q_CONDITION_TYPE eType, Q_COLOR_CODE eColorCode)
	{
		foreach (CONDITION_DATA sData in m_sCondition[iSide, iZenmaroidIdx])
		{
			if (sData.eType == eType
			 && (sData.eColorCode == Q_COLOR_CODE.none || eColorCode == Q_COLOR_CODE.none || sData.eColorCode == eColorCode)) return sData.value;
		}
		return 0.0f;
	}
	#endregion
}
