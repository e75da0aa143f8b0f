// Stand-in for NGUI's UIProgressBar (the real library is not in the repository).
using System.Collections.Generic;
using UnityEngine;

/// <summary>A value from 0 to 1; a change runs onChange with UIProgressBar.current set.</summary>
public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			if (current == null)
			{
				current = this;
				try { EventDelegate.Execute(onChange); }
				finally { current = null; }
			}
		}
	}
}
