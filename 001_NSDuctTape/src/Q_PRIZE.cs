/*
 * Holds one prize entry: its class, gold or unit, and a rarity value.
 */
using UnityEngine;

public class Q_PRIZE
{
	public enum CLASS
	{
		gold					= 0,
		unit,
	}

	public CLASS	_class;
	public long		rarity;
}
