// Stand-in for NGUI's UIWidget (the real library is not in the repository). Nothing is drawn.
using UnityEngine;

/// <summary>A rectangle of width x height centred on its transform, with a colour and a depth.</summary>
public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }

	public override Vector3[] localCorners
	{
		get
		{
			float x = mWidth * 0.5f, y = mHeight * 0.5f;
			return new Vector3[] { new Vector3(-x, -y), new Vector3(-x, y), new Vector3(x, y), new Vector3(x, -y) };
		}
	}

	/// <summary>Sets the rect in the parent's space: (x, y) is the bottom-left corner.</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		this.width = Mathf.FloorToInt(width + 0.5f);
		this.height = Mathf.FloorToInt(height + 0.5f);
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Floor(x + width * 0.5f + 0.5f), Mathf.Floor(y + height * 0.5f + 0.5f), pos.z);
		if (isAnchored) UpdateAnchors();
	}

	/// <summary>Snaps the position to whole pixels; widgets with a picture also take its size.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
	}

	/// <summary>Fits the object's BoxCollider, if it has one, to the widget.</summary>
	public void ResizeCollider()
	{
		BoxCollider box = Peek<BoxCollider>(this);
		if (box != null) box.size = new Vector3(mWidth, mHeight, box.size.z);
	}

	protected override void OnAnchor()
	{
		Vector3 pos = transform.localPosition;
		float l = pos.x - mWidth * 0.5f, r = pos.x + mWidth * 0.5f, b = pos.y - mHeight * 0.5f, t = pos.y + mHeight * 0.5f;
		if (leftAnchor.target != null) { Vector4 s = GetTargetSides(leftAnchor); l = Mathf.Lerp(s.x, s.y, leftAnchor.relative) + leftAnchor.absolute; }
		if (rightAnchor.target != null) { Vector4 s = GetTargetSides(rightAnchor); r = Mathf.Lerp(s.x, s.y, rightAnchor.relative) + rightAnchor.absolute; }
		if (bottomAnchor.target != null) { Vector4 s = GetTargetSides(bottomAnchor); b = Mathf.Lerp(s.z, s.w, bottomAnchor.relative) + bottomAnchor.absolute; }
		if (topAnchor.target != null) { Vector4 s = GetTargetSides(topAnchor); t = Mathf.Lerp(s.z, s.w, topAnchor.relative) + topAnchor.absolute; }
		width = Mathf.RoundToInt(r - l);
		height = Mathf.RoundToInt(t - b);
		transform.localPosition = new Vector3((l + r) * 0.5f, (b + t) * 0.5f, pos.z);
	}
}
