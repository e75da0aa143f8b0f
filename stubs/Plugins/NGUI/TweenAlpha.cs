// Stand-in for NGUI's TweenAlpha (the real library is not in the repository): tweens the alpha of the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mAlpha = 1f;

	UIRect rect { get { return UIRect.Peek<UIRect>(this); } }

	public float value
	{
		get { UIRect r = rect; return r != null ? r.alpha : mAlpha; }
		set { UIRect r = rect; if (r != null) r.alpha = value; else mAlpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
