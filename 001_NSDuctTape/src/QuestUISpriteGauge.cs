/*
 * Turns an integer into the fill of the UISprite on the same object: the value over _max, clamped
 * to 0..1, so 30 of 100 fills 0.3.
 */
using UnityEngine;

/// <summary>
/// UISpriteの塗りつぶし量で値を表すゲージ（0～_max）
/// </summary>
public class QuestUISpriteGauge : MonoBehaviour
{
	public int _max = 100;

	public static void Set( GameObject goUISpriteGauge, int iValue )
	{
		QuestUISpriteGauge cThis = goUISpriteGauge.GetComponent<QuestUISpriteGauge>();
		UISprite sprite = goUISpriteGauge.GetComponent<UISprite>();
		sprite.fillAmount = Mathf.Clamp01( (float)iValue / cThis._max );
	}
}
