/*
 * One arm's data: weapon stats, a normal and a cornered skill, a graphic, and bullets_now beside
 * bullets.
 */
using UnityEngine;

public class Q_ZENMAROID_ARM
{
	public long			unit_id;
	public Q_COLOR_CODE		color_code;
	public Q_WEAPON_TYPE			type;
	public long			rarity_no;
	public long			shots;
	public long			bullets;
	public long			attack;
	public long			graspability;
	public Q_SKILL		skill;
	public Q_SKILL		cornered_skill;
	public string		graph_overall;

	public long			bullets_now;
}
