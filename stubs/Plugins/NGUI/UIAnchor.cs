// Stand-in for NGUI's UIAnchor (the real library is not in the repository); only its Side names are used.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, TopRight }
}
