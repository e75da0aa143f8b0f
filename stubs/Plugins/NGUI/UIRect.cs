// Stand-in for NGUI's UIRect (the real library is not in the repository).
using System;
using UnityEngine;

/// <summary>Base of widgets and panels: alpha, corners and the four edge anchors. Not abstract here, so that a placeholder object can be given one.</summary>
public class UIRect : MonoBehaviour
{
	/// <summary>One edge's anchor: a point between the target's two sides (relative 0..1) plus a pixel offset.</summary>
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;
		[NonSerialized] public UIRect rect;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	float mRectAlpha = 1f;

	public virtual float alpha { get { return mRectAlpha; } set { mRectAlpha = value; } }

	/// <summary>Bottom-left, top-left, top-right, bottom-right, in the rect's own space (a bare rect is a point).</summary>
	public virtual Vector3[] localCorners { get { return new Vector3[4]; } }

	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
	}

	/// <summary>The component of type T on the object, if any (never adds one, unlike GetComponent on a placeholder).</summary>
	internal static T Peek<T>(Component c) where T : Component
	{
		if (c == null) return null;
		T[] all = c.GetComponents<T>();
		return all.Length > 0 ? all[0] : null;
	}

	internal static T PeekInParents<T>(Component c) where T : Component
	{
		return c != null ? c.GetComponentInParent<T>() : null;
	}

	public void SetAnchor(GameObject go) { SetAnchor(go != null ? go.transform : null); }

	public void SetAnchor(Transform t)
	{
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
		ResetAnchors();
		UpdateAnchors();
	}

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
		leftAnchor.Set(0f, left);
		rightAnchor.Set(1f, right);
		bottomAnchor.Set(0f, bottom);
		topAnchor.Set(1f, top);
		ResetAnchors();
		UpdateAnchors();
	}

	/// <summary>Looks up the rect of each anchor's target again.</summary>
	public void ResetAnchors()
	{
		foreach (AnchorPoint ap in new AnchorPoint[] { leftAnchor, rightAnchor, bottomAnchor, topAnchor })
			ap.rect = ap.target != null ? Peek<UIRect>(ap.target) : null;
	}

	public void UpdateAnchors()
	{
		if (isAnchored) OnAnchor();
	}

	protected virtual void OnAnchor() { }

	/// <summary>
	/// Pins the rect to one corner (or side) of target, keeping its size. x is the inward distance from the
	/// left/right side, y from the top/bottom side; int.MaxValue leaves that axis unanchored.
	/// </summary>
	public void AnchorCornered(Transform target, UIAnchor.Side side, int x = 0, int y = 0)
	{
		Vector3[] c = localCorners;
		float w = c[2].x - c[0].x, h = c[2].y - c[0].y;
		string s = side.ToString();
		leftAnchor.target = rightAnchor.target = x == int.MaxValue ? null : target;
		bottomAnchor.target = topAnchor.target = y == int.MaxValue ? null : target;
		if (s.Contains("Left")) { leftAnchor.Set(0f, x); rightAnchor.Set(0f, x + w); }
		else if (s.Contains("Right")) { rightAnchor.Set(1f, -x); leftAnchor.Set(1f, -x - w); }
		else { leftAnchor.Set(0.5f, x - w * 0.5f); rightAnchor.Set(0.5f, x + w * 0.5f); }
		if (s.StartsWith("Top")) { topAnchor.Set(1f, -y); bottomAnchor.Set(1f, -y - h); }
		else if (s.StartsWith("Bottom")) { bottomAnchor.Set(0f, y); topAnchor.Set(0f, y + h); }
		else { bottomAnchor.Set(0.5f, y - h * 0.5f); topAnchor.Set(0.5f, y + h * 0.5f); }
		ResetAnchors();
		UpdateAnchors();
	}

	/// <summary>Left, right, bottom, top of an anchor target, in the space of this rect's parent.</summary>
	protected Vector4 GetTargetSides(AnchorPoint ap)
	{
		Transform parent = transform.parent;
		Vector3 o = ap.target.position - (parent != null ? parent.position : Vector3.zero);
		if (ap.rect == null || ap.rect.transform != ap.target) ap.rect = Peek<UIRect>(ap.target);
		if (ap.rect == null) return new Vector4(o.x, o.x, o.y, o.y);
		Vector3[] c = ap.rect.localCorners;
		return new Vector4(o.x + c[0].x, o.x + c[2].x, o.y + c[0].y, o.y + c[2].y);
	}
}
