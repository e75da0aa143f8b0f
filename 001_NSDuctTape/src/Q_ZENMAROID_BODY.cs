/*
 * One body's data: features as a TYPE list, durability held as floats in four fields, resilience,
 * a skill and a graphic.
 */
using UnityEngine;
using System.Collections.Generic;

public class Q_ZENMAROID_BODY
{
	public long			unit_id;
	public Q_COLOR_CODE		color_code;
	public Q_BODY_TYPE			type;
	public List<Q_BODY_FEATURE.TYPE>	features;
	public float		_durability;
	public long			resilience;
	public Q_SKILL		skill;
	public string		graph_overall;
	
	public float		_durability_now;
	public float		_durability_max;
	
	public float		_durability_backup;
}
