// Stand-in for NGUI's UI2DSprite (the real library is not in the repository): shows a Unity Sprite.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
}
