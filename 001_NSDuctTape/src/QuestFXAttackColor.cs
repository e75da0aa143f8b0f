/*
 * Sets the start colour of this GameObject's ParticleSystem to the inspector colour that matches
 * the attack's colour code; it does nothing when there is no ParticleSystem or when the code is
 * none of the five handled cases.
 */
using UnityEngine;

/// <summary>
/// 攻撃FXのパーティクル色を攻撃の属性色に変える
/// </summary>
public class QuestFXAttackColor : MonoBehaviour
{
	public Color red = Color.red;
	public Color green = Color.green;
	public Color blue = Color.blue;
	public Color yellow = Color.yellow;
	public Color black = Color.black;

	public void Change( Q_COLOR_CODE eColorCode )
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		if( ps == null ) return;
		switch( eColorCode )
		{
			case Q_COLOR_CODE.red:		ps.startColor = red;	break;
			case Q_COLOR_CODE.green:	ps.startColor = green;	break;
			case Q_COLOR_CODE.blue:		ps.startColor = blue;	break;
			case Q_COLOR_CODE.yellow:	ps.startColor = yellow;	break;
			case Q_COLOR_CODE.black:	ps.startColor = black;	break;
		}
	}
}
