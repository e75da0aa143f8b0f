/// <summary>
/// Two wrap modes: ONCE is 0 and the default value, LOOP is 1.
/// </summary>
public enum eWrapMode
{
	ONCE,
	LOOP
}
