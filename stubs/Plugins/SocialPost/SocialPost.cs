// Stand-in for the SocialPost plug-in (posting to Facebook and Twitter; the real plug-in and the device are not here): logs what would be posted.
using UnityEngine;

public static class SocialPost
{
	public static void facebook(string text)
	{
		Debug.Log("[SocialPost] facebook: " + text);
	}

	public static void twitter(string text)
	{
		Debug.Log("[SocialPost] twitter: " + text);
	}
}
