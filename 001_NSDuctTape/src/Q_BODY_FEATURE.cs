/*
 * Converts hyphenated feature strings to TYPE values by array position: TYPE_STR[i] and NAME[i]
 * both belong to the enum member whose value is i. GetType does the lookup, and IsIncluded uses it
 * to test a string against a list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Q_BODY_FEATURE
{
	// 種類
	public enum TYPE
	{
		/// <summary>
		/// Order must match TYPE_STR and NAME, since lookups cast the array index straight to TYPE.
		/// </summary>
		school					= 0,
		cheap,
		monster,
		yamatoizm,
		adept,
		two_sword,
		repair_smith,
		automatic,
		heroism,
		fairy_tale,
		madness,
		shielder,
		chainer,
		plasma,
		high_heat,
		organism,
		magnetic,
		spiral,
		aerial,
		caterpillar,
		agravity,
		fluid,
		clockup,
		warp,
		
		/// <summary>
		/// Value 24, one past the last string, so it has no string or display name.
		/// </summary>
		unknown,
	}

	// 特徴
	public static string[] TYPE_STR = {
								  "school",
								  "cheap",
								  "monster",
								  "yamatoizm",
								  "adept",
								  "two-sword",
								  "repair-smith",
								  "automatic",
								  "heroism",
								  "fairy-tale",
								  "madness",
								  "shielder",
								  "chainer",
								  "plasma",
								  "high-heat",
								  "organism",
								  "magnetic",
								  "spiral",
								  "aerial",
								  "caterpillar",
								  "agravity",
								  "fluid",
								  "clockup",
								  "warp",
								 };

	// 表示名
	public static string[] NAME = {
							  "スクール",
							  "チープ",
							  "モンスター",
							  "大和魂",
							  "達人",
							  "二刀流",
							  "リペアスミス",
							  "自動射撃",
							  "ヒロイズム",
							  "メルヘン",
							  "狂機",
							  "シールドワーク",
							  "チェーンワーク",
							  "プラズマ制御",
							  "高熱制御",
							  "生体制御",
							  "電磁力制御",
							  "螺旋制御",
							  "空中機動",
							  "無限軌道",
							  "無重力機動",
							  "流体機動",
							  "クロックアップ",
							  "時空歪曲",
						  };

	public static TYPE GetType(string strType)
	{
		for (int i = 0; i < TYPE_STR.Length; ++i)
		{
			// Exact match only: "two-sword" gives 5, while "two_sword" matches nothing.
			if (strType == TYPE_STR[i])		return (TYPE)i;
		}
		
		Debug.Log("Q_BODY_FEATURE.GetType(" + strType + ") error");

		return TYPE.unknown;
	}

	public static bool IsIncluded(string strType, List<TYPE> types)
	{
		TYPE	type	= GetType(strType);

		// An unmatched string becomes unknown, so it counts as included only if the list holds
		// unknown.
		for (int i = 0; i < types.Count; ++i)
		{
			if (types[i] == type)		return true;
		}
		
		return false;
	}
};
