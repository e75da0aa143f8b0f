/*
 * Holds one stage's setup: pilot, opening drama, enemy roster, enemy aiming strategy and prizes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Q_STAGE
{
	public enum AIMING_STRATEGY
	{
		leader						= 0,
		easiness,
		anti_recover,
		anti_attack,
	}

	public static string[] AIMING_STRATEGY_STR = {
												  	"leader",
												  	"easiness",
												  	"anti-recover",
												  	"anti-attack",
												 };

	/// <summary>
	/// Returns the AIMING_STRATEGY value for a string such as "anti-recover" (2) by its position in
	/// AIMING_STRATEGY_STR, or -1 after logging when none matches.
	/// </summary>
	public static int GetAimingStrategyNo(string strAimingStrategy)
	{
		for (int i = 0; i < AIMING_STRATEGY_STR.Length; ++i)
		{
			if (strAimingStrategy == AIMING_STRATEGY_STR[i])	return i;
		}
		
		Debug.Log("Q_STAGE.GetAimingStrategyNo(" + strAimingStrategy + ") error");
		
		return (-1);
	}
	
	public string pilot_name;
	public string pilot_graphic;
	public long	open_drama;
	public List<Q_ZENMAROID>	enemies;
	public AIMING_STRATEGY			aiming_strategy;
	public List<Q_PRIZE>		prizes;
}
