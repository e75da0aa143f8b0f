/*
 * Scrolls the renderer's main texture steadily on each physics step.
 */
using System;
using UnityEngine;

[Serializable]
public partial class AnimationScrollTexture : MonoBehaviour
{
	public AnimationScrollTexture()
	{
	}
	
	public virtual void FixedUpdate()
	{
		// Offset grows with game time, moving the texture opposite each speed's sign.
		float offstP_X = Time.time * - Speed_X;
		float offstP_Y = Time.time * - Speed_Y;
		renderer.material.mainTextureOffset = new Vector2(offstP_X, offstP_Y);
	}
	
	public virtual void Main()
	{
	}
}
