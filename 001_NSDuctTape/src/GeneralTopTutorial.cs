/*
 * Shows the tutorial pointer and a spotlight mask on a target object, offsetting and scaling the
 * mask center by the given values.
 */
using UnityEngine;

public class GeneralTopTutorial : MonoBehaviour {

	public ThumbAnimation Cursor {
		get {
			return transform.Find("FX_Thumb").GetComponent<ThumbAnimation>();
		}
	}

	public void ShowCursor(GameObject spoint, float sx, float sy, float nx, float ny)
	{
		gameObject.SetActive(true);

		// 矢印
		Cursor.gameObject.SetActive(true);
		Cursor.SetPosition(spoint);

		// スポットライト
		transform.Find("mask").gameObject.SetActive(true);
		// The center is first moved to the target in world space, then shifted by (sx, sy) in
		// local space, so the offset is relative to the target.
		transform.Find("mask/center").transform.position = spoint.transform.position;
		transform.Find("mask/center").transform.localPosition = transform.Find("mask/center").transform.localPosition + new Vector3(sx, sy, 0.0f);
		// z scale is set to 0.
		transform.Find("mask/center").transform.localScale = new Vector3(nx, ny, 0.0f);
	}
}
