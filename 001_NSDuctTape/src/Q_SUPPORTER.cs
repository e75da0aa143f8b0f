/*
 * Holds a supporter's unit id, body and attack colors, attack, skill and graphic.
 */
using UnityEngine;

public class Q_SUPPORTER
{
	public long		unit_id;
	public Q_COLOR_CODE		body_color;
	public long		attack;
	public Q_COLOR_CODE		attack_color;
	public Q_SKILL			skill;
	public string	graphic;
}
