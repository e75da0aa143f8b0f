/*
 * Holds only inspector settings for one attack FX clone: which attack colour shows it, whether
 * launch attacks hide it, texture angle and mirroring for the enemy side, and a sorting order
 * where -1 means keep the prefab's own order.
 */
using UnityEngine;

/// <summary>
/// 攻撃FXのクローンに付ける個別設定（属性色・角度・鏡像が自動で揃わないので手動で指定）
/// </summary>
public class QuestFXAttackDetail : MonoBehaviour
{
	public enum SHOW_BY_COLOR
	{
		all = 0,	// 色に関係なく表示
		red,
		green,
		blue,
		yellow,
		black,
	};

	public SHOW_BY_COLOR showByColor;			// この色の攻撃のときだけ表示
	public bool disableWhenLaunch;				// 打ち上げ攻撃では表示しない
	public bool relyTextureAngle;				// 攻撃角度にテクスチャの回転を合わせる
	public bool reverseTextureAngle;			// 敵側はテクスチャを180度回す
	public bool reverseTextureScale;			// 敵側はテクスチャを左右反転
	public int rendererSortingOrder = -1;		// -1:プレハブのまま
}
