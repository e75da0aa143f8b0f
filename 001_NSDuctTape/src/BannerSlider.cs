using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Banner carousel that centres one entry at a time and advances by itself after 7 seconds without
/// stopping.
/// </summary>
public class BannerSlider : MonoBehaviour
{
	private FuzzyValue banners;

	private float prevStopTime;

	public event Action<FuzzyValue> OnBannerClick;

	public FuzzyValue Banners
	{
		get
		{
			return this.banners;
		}
		set
		{
			this.banners = value;
			// A falsy value hides the whole slider and adds no entries.
			this.gameObject.SetActive(this.banners);
			if (!this.banners)
			{
				return;
			}
			Transform transform = this.transform.Find("BannerView/Grid");
			// Entries are appended to the grid each time this is set; existing children are not
			// removed.
			foreach (KeyValuePair<string, FuzzyValue> current in value)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(this.transform.Find("BannerEntry").gameObject) as GameObject;
				gameObject.transform.SetParentEx(transform, false);
				gameObject.SetActive(true);
				gameObject.GetComponent<LateTexture>().Path = (string)current.Value["graph_banner"];
			}
			transform.GetComponent<UIGrid>().Reposition();
			transform.GetComponent<UICenterOnChild>().Recenter();
			// Picks a random start one frame later, after the grid and centring have settled.
			DelayedCaller.CallDelayed(this.gameObject, new Action(this.Random), 1);
		}
	}

	public int FocusedIndex
	{
		get
		{
			Transform transform = this.transform.Find("BannerView/Grid");
			return transform.GetChildIndex(transform.GetComponent<UICenterOnChild>().centeredObject);
		}
		set
		{
			Transform transform = this.transform.Find("BannerView/Grid");
			transform.GetComponent<UICenterOnChild>().CenterOn(transform.GetChild(value));
		}
	}

	public void Next()
	{
		int num = this.FocusedIndex;
		int num2 = num + 1;
		num = num2;
		// Wraps from the last banner back to the first.
		if (num2 == this.Banners.Count)
		{
			num = 0;
		}
		this.FocusedIndex = num;
	}

	public void Random()
	{
		this.FocusedIndex = UnityEngine.Random.Range(0, this.Banners.Count);
	}

	private void Awake()
	{
		this.prevStopTime = Time.time;
		this.transform.Find("BannerView/Grid").GetComponent<UICenterOnChild>().onFinished += delegate
		{
			// Every finished centring, manual or automatic, restarts the 7-second timer.
			this.prevStopTime = Time.time;
		};
	}

	private void Update()
	{
		if (this.prevStopTime + 7f <= Time.time)
		{
			this.Next();
			this.prevStopTime = Time.time;
		}
	}

	public void OnContentClick()
	{
		if (this.OnBannerClick != null)
		{
			this.OnBannerClick(this.banners[this.FocusedIndex]);
		}
	}

	public void OnSliderClick()
	{
		Transform transform = this.transform.Find("BannerView/Grid");
		int num = (!(UIButton.current.name == "SlideLeft")) ? 1 : -1;
		int num2 = this.FocusedIndex + num;
		// At either end the view is nudged 20 units toward the missing side and the focus stays
		// put, giving a bounce instead of a wrap.
		if (num2 < 0 || transform.childCount <= num2)
		{
			Vector3 vector = new Vector3((float)(-(float)num * 20), 0f, 0f);
			this.transform.Find("BannerView").GetComponent<UIScrollView>().MoveRelative(vector);
			num2 = this.FocusedIndex;
		}
		this.FocusedIndex = num2;
	}
}
