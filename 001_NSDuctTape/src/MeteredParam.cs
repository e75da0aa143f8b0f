using System;
using UnityEngine;
public class MeteredParam : MonoBehaviour
{
	public string MeterType;

	public GameObject MeterPrefab;

	/// <summary>
	/// A zero max shows dashes; the bar is still updated, with max set before value.
	/// </summary>
	public void SetValue(int value, int max)
	{
		string text;
		if (max == 0)
		{
			text = "---/---";
		}
		else
		{
			text = value + "/" + max;
		}
		this.transform.Find("Value").gameObject.GetComponent<UILabel>().text = text;
		BarMeter component = this.transform.Find("BarMeter").GetComponent<BarMeter>();
		component.Max = max;
		component.Current = value;
	}

	private void Awake()
	{
		Transform transform = (UnityEngine.Object.Instantiate(this.MeterPrefab) as GameObject).transform;
		transform.name = "BarMeter";
		transform.SetParentEx(this.transform, false);
		UIRect component = transform.GetComponent<UIRect>();
		// Insets the bar 5 units from the left and right edges and sets it 5–15 units above the
		// bottom.
		component.leftAnchor.Set(0f, 5f);
		component.bottomAnchor.Set(0f, 5f);
		component.rightAnchor.Set(1f, -5f);
		component.topAnchor.Set(0f, 15f);
		component.SetAnchor(base.gameObject);
		transform.GetComponent<BarMeter>().Type = this.MeterType;
	}
}
