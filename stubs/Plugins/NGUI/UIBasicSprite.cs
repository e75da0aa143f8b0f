// Stand-in for NGUI's UIBasicSprite (the real library is not in the repository).
using UnityEngine;

// Not abstract here, so that a placeholder object can be given one.
public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing }

	[SerializeField] float mFillAmount = 1f;
	public Flip flip = Flip.Nothing;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
