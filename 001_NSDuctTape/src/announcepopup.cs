/*
 * Keeps an announcement panel off-screen at y -2000 and counts the lines of its label. Once timect
 * passes 5 it scales the panel to 1. After a delayed call it resets the scroll view and moves the
 * panel to the origin. popup_flag limits this to one run.
 */
using System;
using System.Linq;
using UnityEngine;

public class announcepopup : MonoBehaviour {

	public float timect;
	public bool popup_flag;
	private int lineCount;

	private void Start () {
		gameObject.transform.localPosition = new Vector3(0, -2000, 0);
		
		string lText = GameObject.Find("Scroll View/LabelAnnounce").GetComponent<UILabel>().text;
		// Lines are counted as newlines plus one, so "a\nb" gives 2.
		lineCount = (lText.ToList().Where((System.Func<char, bool>) (c => c.Equals('\n'))).Count<char>() + 1);
		Debug.Log("改行は" + lineCount);
	}
	
	private void Update () {
		// Goes up by 1 per Update call, so the threshold counts frames, not seconds.
		timect +=1;
		if(timect > 5 && !popup_flag){
    		gameObject.transform.localScale = new Vector3(1, 1, 1);
			popup_flag = true;
			Debug.Log("ぽっぷあっぷした！！");
			DelayedCaller.CallDelayed(this, () => {
				gameObject.transform.Find("Scroll View").GetComponent<UIScrollView>().ResetPosition();
				gameObject.transform.localPosition = new Vector3(0, 0, 0);
			}, 1);
		}
	}
}
