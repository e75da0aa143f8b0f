/*
 * Runs a carousel of banner images. Assigning Banners clones the hidden "BannerEntry" template
 * once per banner under BannerView/Grid, lays the clones out, and a second later centers on a
 * random one. Focus is read and set through the grid's UICenterOnChild, so FocusedIndex is the
 * child index of the centered entry. Update advances to the next banner seven seconds after the
 * last centering finished, a time that the onFinished hook added in Awake records. A content click
 * raises OnBannerClick with the banner data at the focused index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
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
			// The FuzzyValue converts to bool here; a false value hides the slider and returns
			// before any entry is built.
			this.gameObject.SetActive(this.banners);
			if (!this.banners)
			{
				return;
			}
			Transform grid = this.transform.Find("BannerView/Grid");
			// Children already under the grid are kept, so each assignment appends one clone per
			// banner.
			foreach (KeyValuePair<string, FuzzyValue> banner in value)
			{
				GameObject entry = UnityEngine.Object.Instantiate(this.transform.Find("BannerEntry").gameObject) as GameObject;
				entry.transform.SetParentEx(grid, false);
				entry.SetActive(true);
				entry.GetComponent<LateTexture>().Path = (string)banner.Value["graph_banner"];
			}
			grid.GetComponent<UIGrid>().Reposition();
			grid.GetComponent<UICenterOnChild>().Recenter();
			// The random focus is scheduled through DelayedCaller, to run after Reposition and
			// Recenter have taken effect.
			DelayedCaller.CallDelayed(this.gameObject, new Action(this.Random), 1);
		}
	}

	public int FocusedIndex
	{
		get
		{
			Transform grid = this.transform.Find("BannerView/Grid");
			return grid.GetChildIndex(grid.GetComponent<UICenterOnChild>().centeredObject);
		}
		set
		{
			Transform grid = this.transform.Find("BannerView/Grid");
			grid.GetComponent<UICenterOnChild>().CenterOn(grid.GetChild(value));
		}
	}

	public void Next()
	{
		// Wraps at the end: with 4 banners, focus 3 gives 4, which equals Count and becomes 0.
		int next = this.FocusedIndex + 1;
		if (next == this.Banners.Count)
		{
			next = 0;
		}
		this.FocusedIndex = next;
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
			this.prevStopTime = Time.time;
		};
	}

	private void Update()
	{
		if (this.prevStopTime + 7f <= Time.time)
		{
			this.Next();
			// Resetting here stops Next from firing again every frame while the centering is still
			// under way.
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
		Transform grid = this.transform.Find("BannerView/Grid");
		// Any button not named "SlideLeft" steps right.
		int step = (!(UIButton.current.name == "SlideLeft")) ? 1 : -1;
		int index = this.FocusedIndex + step;
		// At either end the index stays where it is, and the scroll view is nudged along x by -20
		// for a right step or +20 for a left step before focus is set again.
		if (index < 0 || grid.childCount <= index)
		{
			this.transform.Find("BannerView").GetComponent<UIScrollView>().MoveRelative(new Vector3(-step * 20, 0f, 0f));
			index = this.FocusedIndex;
		}
		this.FocusedIndex = index;
	}
}
