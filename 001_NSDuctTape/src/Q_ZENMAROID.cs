/*
 * Groups one zenmaroid's name with its single body and list of arms.
 */
using UnityEngine;
using System.Collections.Generic;

public class Q_ZENMAROID
{
	public string					zenmaroid_name;
	public Q_ZENMAROID_BODY			body;
	public List<Q_ZENMAROID_ARM>	arms;
}
