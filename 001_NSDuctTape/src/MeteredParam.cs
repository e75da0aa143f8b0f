/*
 * Shows a value/max label beside a BarMeter that Awake clones from MeterPrefab, anchors inside
 * this widget and tints by MeterType; SetValue updates both.
 */
using System;
using UnityEngine;
public class MeteredParam : MonoBehaviour
{
	public string MeterType;

	public GameObject MeterPrefab;

	public void SetValue(int value, int max)
	{
		string text;
		// A zero max shows dashes here, and the BarMeter draws a full bar.
		if (max == 0)
		{
			text = "---/---";
		}
		else
		{
			text = value + "/" + max;
		}
		this.transform.Find("Value").gameObject.GetComponent<UILabel>().text = text;
		BarMeter meter = this.transform.Find("BarMeter").GetComponent<BarMeter>();
		// Max is set before Current so that the fill ratio uses the new max.
		meter.Max = max;
		meter.Current = value;
	}

	private void Awake()
	{
		Transform meter = (UnityEngine.Object.Instantiate(this.MeterPrefab) as GameObject).transform;
		meter.name = "BarMeter";
		meter.SetParentEx(this.transform, false);
		UIRect rect = meter.GetComponent<UIRect>();
		// The bar is kept 5 units in from the left and right edges and runs from 5 to 15 units
		// above the bottom.
		rect.leftAnchor.Set(0f, 5f);
		rect.bottomAnchor.Set(0f, 5f);
		rect.rightAnchor.Set(1f, -5f);
		rect.topAnchor.Set(0f, 15f);
		rect.SetAnchor(base.gameObject);
		meter.GetComponent<BarMeter>().Type = this.MeterType;
	}
}
