// Stand-in for NGUI's UIDragScrollView (the real library is not in the repository): names the scroll view that a drag on this object would move.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
