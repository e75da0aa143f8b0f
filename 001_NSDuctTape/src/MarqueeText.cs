/*
 * Moves the label left at Speed units per second within a box Width wide. It jumps back to x =
 * Width/2 when it leaves the box, and setting Text also restarts it.
 */
using UnityEngine;

/// <summary>
/// 流れる文字。ラベルを右端から左へ流し、左端を抜けたらまた右端から流す。
/// </summary>
[RequireComponent(typeof(UILabel))]
public class MarqueeText : MonoBehaviour
{
	public float Speed = 80.0f;     // 1秒に流れる量
	public float Width = 600.0f;    // 流す枠の幅

	public string Text {
		set {
			GetComponent<UILabel>().text = value;
			Restart();
		}
	}

	void Update()
	{
		Vector3 pos = transform.localPosition;
		pos.x -= Speed * Time.deltaTime;
		transform.localPosition = pos;
		// 文字の右端が枠の左端を抜けたら最初から
		if (pos.x < -Width / 2 - GetComponent<UILabel>().width) Restart();
	}

	/// <summary>
	/// For example, with Width 600 and a 200-wide label, the restart happens once x drops below
	/// -500.
	/// </summary>
	private void Restart()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Width / 2;
		transform.localPosition = pos;
	}
}
