/*
 * One condition icon animation, with its action, colour, timing window and started flag.
 */
using UnityEngine;

public class Q_CONDITION_ICON_FX
{
	public Q_CONDITION_TYPE eType;
	public Q_CONDITION_ICON_ACT act;
	public Q_COLOR_CODE color;
	public Vector2 posFrom;
	public Vector2 posTo;
	public float fStartSec;
	public float fEndSec;
	public bool bFXStartDone;
};
