// Stand-in for NGUI's UIDrawCall (the real library is not in the repository); only its clipping modes are used.
public class UIDrawCall
{
	public enum Clipping { None = 0, SoftClip = 3 }
}
