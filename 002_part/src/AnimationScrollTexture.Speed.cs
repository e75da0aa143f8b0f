using UnityEngine;

public partial class AnimationScrollTexture
{
	// Scroll speeds of the texture offset per second, set in the inspector.
	public float Speed_X;
	public float Speed_Y;
}
