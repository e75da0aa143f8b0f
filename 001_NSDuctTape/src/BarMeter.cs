/*
 * Draws a fill bar, with an optional "Caption：value" label. Display chooses whether the label
 * shows the max ("max"), the current value ("current") or nothing, and Type chooses the bar color.
 * Awake must run before Current or Type is set, since both use the bar sprite it finds.
 */
using System;
using UnityEngine;
public class BarMeter : MonoBehaviour
{
	public string Display = string.Empty;

	public string Caption = string.Empty;

	private int max;

	private int current;

	private UIBasicSprite bar;

	public int Max
	{
		get
		{
			return this.max;
		}
		set
		{
			this.max = value;
			if (this.Display == "max")
			{
				// A zero max shows a dash placeholder instead of 0.
				this.ShowValue((value != 0) ? value.ToString() : "－－－");
			}
		}
	}

	public int Current
	{
		get
		{
			return this.current;
		}
		set
		{
			this.current = value;
			// Fill is current/max, e.g. 30 of 120 gives 0.25; a zero max counts as full. Max must
			// be set first for the ratio to be right, which Set does.
			this.bar.fillAmount = ((this.Max != 0) ? ((float)value / this.Max) : 1f);
			if (this.Display == "current")
			{
				this.ShowValue(value.ToString());
			}
		}
	}

	public string Type
	{
		set
		{
			this.bar.color = ((!(value == "exp")) ? new Color(0.93333334f, 0.5294118f, 0.7058824f) : new Color(0.8117647f, 0.85490197f, 0f));
		}
	}

	public void Set(int max, int current)
	{
		this.Max = max;
		this.Current = current;
	}

	private void Awake()
	{
		this.bar = this.transform.Find("Bar").GetComponent<UIBasicSprite>();
		// The bar is drawn one depth below the meter's own widget.
		this.bar.depth = this.GetComponent<UIWidget>().depth - 1;
	}

	private void ShowValue(string val)
	{
		this.transform.Find("Value").gameObject.SetActive(true);
		this.transform.Find("Value").GetComponent<UILabel>().text = this.Caption + "：" + val;
	}
}
