/*
 * Hands the data's graph_emphasis value to a LateTexture on this object, adding that component the
 * first time it is missing.
 */
using UnityEngine;

/// <summary>
/// ユニットの絵。データの graph_emphasis を読み込んで UITexture に貼る。データが空なら絵を消す。
/// </summary>
[RequireComponent(typeof(UITexture))]
public class UnitVisual : MonoBehaviour
{
	public void Show(FuzzyValue data)
	{
		LateTexture texture = GetComponent<LateTexture>();
		if (texture == null) texture = gameObject.AddComponent<LateTexture>();
		texture.Path = data["graph_emphasis"];
	}
}
