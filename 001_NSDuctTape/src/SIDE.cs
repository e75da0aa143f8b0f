/// <summary>
/// 陣営。ALLY と OUR はどちらもプレーヤー側（0）、ENEMY は敵側（1）。
/// </summary>
public enum SIDE
{
	ALLY	= 0,
	OUR		= 0,
	ENEMY	= 1,
}
