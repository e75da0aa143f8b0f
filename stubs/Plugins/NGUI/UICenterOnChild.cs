// Stand-in for NGUI's UICenterOnChild (the real library is not in the repository). The view jumps at once instead of springing.
using UnityEngine;

/// <summary>Moves the scroll view above so that one child of this object is in the middle of the view.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();

	public OnFinished onFinished;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	/// <summary>Centres the active child nearest to the middle of the view.</summary>
	public void Recenter()
	{
		UIScrollView sv = UIRect.PeekInParents<UIScrollView>(this);
		UIPanel panel = sv != null ? UIRect.Peek<UIPanel>(sv) : null;
		if (panel == null) return;
		Vector3 mid = ViewCentre(panel);
		Transform best = null;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - mid).sqrMagnitude;
			if (d < min) { min = d; best = t; }
		}
		if (best != null) CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView sv = UIRect.PeekInParents<UIScrollView>(this);
		UIPanel panel = sv != null ? UIRect.Peek<UIPanel>(sv) : null;
		if (panel == null || target == null) return;
		Vector3 offset = target.position - ViewCentre(panel);
		sv.MoveRelative(new Vector3(-offset.x, -offset.y, 0f));
		mCenteredObject = target.gameObject;
		if (onFinished != null) onFinished();
	}

	static Vector3 ViewCentre(UIPanel panel)
	{
		Vector3[] c = panel.localCorners;
		return panel.transform.position + (c[0] + c[2]) * 0.5f;
	}
}
