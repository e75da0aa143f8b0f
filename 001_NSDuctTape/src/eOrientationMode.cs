/// <summary>
/// Two orientation modes: NODE is 0 and the default value, TANGENT is 1.
/// </summary>
public enum eOrientationMode
{
	NODE,
	TANGENT
}
