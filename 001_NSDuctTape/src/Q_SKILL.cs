/*
 * Describes one skill: its type, name, explanation, prepare counts, on/off state and a list of
 * string parameters. TYPE_STR gives the data spelling of each TYPE by position, and GetTypeNo
 * turns such a string back into that position.
 */
using UnityEngine;
using System.Collections.Generic;

public class Q_SKILL
{
	// 種類
	public enum TYPE
	{
		/// <summary>
		/// Order matches TYPE_STR entry for entry, so the index GetTypeNo returns is this enum's
		/// value.
		/// </summary>
		burnup_attack			= 0,
		increase_attack,
		increase_graspability,
		increase_durability,
		increase_resilience,
		increase_lifeforce,
		boost_grasping,
		boost_finishshot,
		fixate_unit,
		fixate_gold,
		increase_gold,
		boost_teaming,
		extend_lb,
		preempt,
		survive,
		survive_leader,
		catharsis_hp,
		revenge_hp,
		bullets_extend,
		boost_reparing,
		raise_lbgauge,
		damage_simple,
		damage_antiyellow,
		damage_support,
		damage_devil,
		recover_self,
		recover_ally,
		refresh_ally,
		relive,
		reload_all,
		charge_lbgauge,
		cheer_self_attack,
		cheer_self_graspability,
		cheer_ally_attack,
		cheer_ally_graspability,
		cheer_ally_defence,
		cheer_ally_resilience,
		steelize_self,
		freeze_color,
		freeze_body,
		jeer_enemy_attack,
		jeer_enemy_defence,

		/// <summary>
		/// none is 42, one past the last string, so no text maps to it.
		/// </summary>
		none,
	}

	// 状態
	public enum STATE
	{
		/// <summary>
		/// ON is 0, so a new Q_SKILL's state field starts as ON by default.
		/// </summary>
		ON						= 0,
		OFF,
	}
	
	public TYPE		skill_type;
	public string	skill_name;
	public string	skill_explain;
	public long		prepare_count;
	public long		prepare_count_max;
	public long		prepare_count_now;
	public STATE	state;
	public List<string>	param;
	
	
	// 発動条件タイプの文字
	public static string[] TYPE_STR = {
							  "burnup-attack",
							  "increase-attack",
							  "increase-graspability",
							  "increase-durability",
							  "increase-resilience",
							  "increase-lifeforce",
							  "boost-grasping",
							  "boost-finishshot",
							  "fixate-unit",
							  "fixate-gold",
							  "increase-gold",
							  "boost-teaming",
							  "extend-lb",
							  "preempt",
							  "survive",
							  "survive-leader",
							  "catharsis-hp",
							  "revenge-hp",
							  "bullets-extend",
							  "boost-reparing",
							  "raise-lbgauge",
							  "damage-simple",
							  "damage-antiyellow",
							  "damage-support",
							  "damage-devil",
							  "recover-self",
							  "recover-ally",
							  "refresh-ally",
							  "relive",
							  "reload-all",
							  "charge-lbgauge",
							  "cheer-self-attack",
							  "cheer-self-graspability",
							  "cheer-ally-attack",
							  "cheer-ally-graspability",
							  "cheer-ally-defence",
							  "cheer-ally-resilience",
							  "steelize-self",
							  "freeze-color",
							  "freeze-body",
							  "jeer-enemy-attack",
							  "jeer-enemy-defence",
						  };
	
	public static int GetTypeNo(string strType)
	{
		for (int i = 0; i < TYPE_STR.Length; ++i)
		{
			// For example "extend-lb" returns 12, the value of extend_lb.
			if (strType == TYPE_STR[i]) return i;
		}
		
		Debug.Log("Q_SKILL.GetTypeNo(" + strType + ") error");
		
		// Returns -1 rather than none on a miss, so casting the result to TYPE without a check
		// yields a value that names no member.
		return (-1);
	}
}
