/// <summary>
/// Thirteen weapon kinds numbered 0 to 12, with none last at 12.
/// </summary>
public enum Q_WEAPON_TYPE
	{
		gatling,
		beam,
		slash,
		missile,
		grenade,
		ray,
		ultima,
		cannon,
		flare,
		blade,
		grapple,
		lance,
		none
	}
