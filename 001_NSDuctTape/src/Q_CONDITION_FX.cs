/*
 * Holds the queued zenmaroid and icon effects for one side's zenmaroid slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Q_CONDITION_FX
{
	public int iSide;
	public int iZenmaroidIdx;
	public List<Q_CONDITION_ZENMAROID_FX> sZenmaroidFXList;
	public List<Q_CONDITION_ICON_FX> sIconFXList;
};
