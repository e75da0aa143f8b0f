namespace AnimationOrTween
{
/// <summary>
/// Whether this event should force the target animation to play forward, reverse, or just toggle based on its current direction.
/// </summary>

public enum Direction
{
	/// <summary>
	/// Play the animation in reverse.
	/// </summary>

	Reverse = -1,

	/// <summary>
	/// Toggle the play direction based on what it currently is.
	/// </summary>

	Toggle = 0,

	/// <summary>
	/// Play the animation forward.
	/// </summary>

	Forward = 1,
}

/// <summary>
/// Determines what happens to the tween when the animation finishes.
/// Once some condition is met, the tween can either be disabled or destroyed.
/// </summary>

public enum EnableCondition
{
	/// <summary>
	/// Don't do anything when the animation finishes playing.
	/// </summary>

	DoNothing = 0,

	/// <summary>
	/// Enable the tween, then play the animation from beginning to end or vice versa.
	/// </summary>

	EnableThenPlay = 1,
}

/// <summary>
/// Determines what happens to the tween when the animation finishes.
/// Once some condition is met, the tween can either be disabled or destroyed.
/// </summary>

public enum DisableCondition
{
	/// <summary>
	/// Disable the animation if it's playing backwards, such as from the end towards the beginning.
	/// </summary>

	DisableAfterReverse = -1,

	/// <summary>
	/// Don't do anything when the animation finishes playing.
	/// </summary>

	DoNotDisable = 0,

	/// <summary>
	/// Disable the animation if it's playing forward, such as from the beggining towards the end.
	/// </summary>

	DisableAfterForward = 1,
}
}
