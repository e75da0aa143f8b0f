namespace AnimationOrTween
{
/// <summary>
/// The 'when' parameter for the Tween OnHover / OnPress and other events.
/// </summary>

public enum Trigger
{
	/// <summary>
	/// Each member has an explicit number, so reordering the list keeps every value. A new member
	/// needs a number no other member uses.
	/// </summary>
	OnClick = 0,

	OnHover = 1,

	OnPress = 2,

	OnHoverTrue = 3,

	OnHoverFalse = 4,

	OnPressTrue = 5,

	OnPressFalse = 6,

	/// <summary>
	/// After version '3.3.4' you should use this instead of OnPressFalse
	/// </summary>

	OnActivate = 7,

	/// <summary>
	/// After version '3.3.4' you should use this instead of OnPressTrue
	/// </summary>

	OnActivateTrue = 8,

	/// <summary>
	/// After version '3.3.4' you should use this instead of OnPressFalse
	/// </summary>

	OnActivateFalse = 9,

	OnDoubleClick = 10,

	OnSelect = 11,

	OnSelectTrue = 12,

	OnSelectFalse = 13,
}

}
