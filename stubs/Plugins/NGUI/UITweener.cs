// Stand-in for NGUI's UITweener (the real library is not in the repository).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a value from its start to its end over duration seconds of frame time (after delay), once, while the
/// behaviour is enabled; at the end it disables itself and runs onFinished with UITweener.current set.
/// Not abstract here, so that a placeholder object can be given one (it then tweens nothing but still finishes).
/// </summary>
public class UITweener : MonoBehaviour
{
	public static UITweener current;

	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mDirection = 1f;
	float mFactor;

	protected void Update()
	{
		if (!mStarted) { mStarted = true; mStartTime = Time.time + delay; }
		if (Time.time < mStartTime) return;
		mFactor += duration > 0f ? mDirection * Time.deltaTime / duration : mDirection;
		bool finished = mFactor >= 1f || mFactor <= 0f;
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, finished);
		if (!finished) return;
		enabled = false;
		if (current == null)
		{
			current = this;
			try { EventDelegate.Execute(onFinished); }
			finally { current = null; }
		}
	}

	public float tweenFactor { get { return mFactor; } }

	/// <summary>Plays towards the end value (forward) or back towards the start value.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
		Update();
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected virtual void OnUpdate(float factor, bool isFinished) { }
}
