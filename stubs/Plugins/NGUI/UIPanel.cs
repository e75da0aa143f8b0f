// Stand-in for NGUI's UIPanel (the real library is not in the repository): depth, alpha and the clip region.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	/// <summary>Centre (x, y) and size (z, w) of the clip region, before the clip offset.</summary>
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

	/// <summary>The clipped area moved by the clip offset; without clipping, the screen centred on the panel.</summary>
	public override Vector3[] localCorners
	{
		get
		{
			Vector4 r = mClipping != UIDrawCall.Clipping.None
				? new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w)
				: new Vector4(0f, 0f, Screen.width, Screen.height);
			float x0 = r.x - r.z * 0.5f, x1 = r.x + r.z * 0.5f, y0 = r.y - r.w * 0.5f, y1 = r.y + r.w * 0.5f;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}
}
