// Stand-in for NGUI's UITexture (the real library is not in the repository): shows a texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Shader shader;

	/// <summary>Takes the texture's own size.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mainTexture != null) { width = mainTexture.width; height = mainTexture.height; }
	}
}
