// Stand-in for NGUI's UISprite (the real library is not in the repository): a sprite named in an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	[SerializeField] string mSpriteName = "";

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
}
