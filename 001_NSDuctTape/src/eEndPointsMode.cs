/// <summary>
/// Three end-point modes: AUTO is 0 and the default, AUTOCLOSED 1, EXPLICIT 2.
/// </summary>
public enum eEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}
