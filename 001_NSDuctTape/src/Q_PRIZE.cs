using UnityEngine;

public class Q_PRIZE
{
	/// <summary>
	/// Kind of prize a stage can award.
	/// </summary>
	public enum CLASS
	{
		gold					= 0,
		unit,
		coin,
	}

	public CLASS	_class;
	public long		rarity;
}
