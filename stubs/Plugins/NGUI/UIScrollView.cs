// Stand-in for NGUI's UIScrollView (the real library is not in the repository). Nothing is dragged; code moves the view.
using UnityEngine;

/// <summary>
/// Scrolling moves this object and its panel's clip offset by opposite amounts, so the content stays put on
/// screen while the clipped view moves over it. The scroll bars tell (0..1) how far the view is from the
/// content's top-left, and moving a bar moves the view.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public OnDragNotification onDragFinished;

	bool mIgnoreCallbacks;

	UIPanel panel { get { return UIRect.Peek<UIPanel>(this); } }

	void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
	}

	/// <summary>Min (x, y) and max (z, w) of the active widgets below, in this object's space.</summary>
	bool GetContentBounds(out Vector4 b)
	{
		b = new Vector4(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
		bool any = false;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			Vector3 o = w.transform.position - transform.position;
			Vector3[] c = w.localCorners;
			b = new Vector4(Mathf.Min(b.x, o.x + c[0].x), Mathf.Min(b.y, o.y + c[0].y), Mathf.Max(b.z, o.x + c[2].x), Mathf.Max(b.w, o.y + c[2].y));
			any = true;
		}
		return any;
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
		UpdateScrollbars(false);
	}

	/// <summary>Moves the view so that x of the hidden width lies left of it and y of the hidden height above it.</summary>
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Vector4 b;
		UIPanel p = panel;
		if (p == null || !GetContentBounds(out b)) return;
		Vector3[] v = p.localCorners;
		float hx = (v[2].x - v[0].x) * 0.5f, hy = (v[2].y - v[0].y) * 0.5f;
		float cx = Mathf.Lerp(b.x + hx, b.z - hx, x), cy = Mathf.Lerp(b.w - hy, b.y + hy, y);
		bool ignore = mIgnoreCallbacks;
		mIgnoreCallbacks = true;
		MoveRelative(new Vector3(v[0].x + hx - cx, v[0].y + hy - cy, 0f));
		mIgnoreCallbacks = ignore;
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, true);
	}

	/// <summary>Moves the view to where the scroll bars say.</summary>
	public void UpdatePosition()
	{
		SetDragAmount(horizontalScrollBar != null ? horizontalScrollBar.value : 0f, verticalScrollBar != null ? verticalScrollBar.value : 0f, false);
	}

	public void UpdateScrollbars() { UpdateScrollbars(true); }

	public virtual void UpdateScrollbars(bool recalculateBounds)
	{
		Vector4 b;
		UIPanel p = panel;
		if (p == null || !GetContentBounds(out b)) return;
		Vector3[] v = p.localCorners;
		bool ignore = mIgnoreCallbacks;
		mIgnoreCallbacks = true;
		if (horizontalScrollBar != null) horizontalScrollBar.value = Fraction(v[0].x - b.x, b.z - v[2].x);
		if (verticalScrollBar != null) verticalScrollBar.value = Fraction(b.w - v[2].y, v[0].y - b.y);
		mIgnoreCallbacks = ignore;
	}

	static float Fraction(float before, float after)
	{
		float overflow = before + after;
		return overflow > 0.001f ? Mathf.Clamp01(before / overflow) : 0f;
	}

	void OnScrollBar()
	{
		if (mIgnoreCallbacks) return;
		mIgnoreCallbacks = true;
		UpdatePosition();
		mIgnoreCallbacks = false;
	}
}
