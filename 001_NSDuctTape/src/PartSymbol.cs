/*
 * Sets an icon sprite for a part slot and clears it for null. The string overload runs the name
 * through HeadUpper and shows an icon only when the result exactly names a ZenmaroidPart member;
 * otherwise it clears the icon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 各パーツのアイコン表示
/// </summary>
public class PartSymbol : MonoBehaviour {

    // 部位ごとのアイコン
    public List<Sprite> symbols;

    /// <summary>
    /// アイコンをパーツ部位で表示します。nullで表示消去
    /// </summary>
    public void Show(ZenmaroidPart? part)
    {
        var sprites = GetComponent<UI2DSprite>();
        if (part == null)
        {
            sprites.sprite2D = null;
        }
        else
        {
            sprites.sprite2D = symbols[(int)part];
        }
    }

    /// <summary>
    /// アイコンを部位名文字列で表示
    /// </summary>
    public void Show(string part)
    {
        part = part.HeadUpper();

        ZenmaroidPart? partType = null;
        if (part != null && Enum.IsDefined(typeof(ZenmaroidPart), part))
        {
            partType = (ZenmaroidPart)Enum.Parse(typeof(ZenmaroidPart), part.HeadUpper());
        }

        Show(partType);
    }
}
