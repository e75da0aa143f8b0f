/*
 * Write-only properties set the child Label text and show the NotifyCount badge with a non-zero
 * count; a count of 0 leaves the badge unchanged.
 */
using UnityEngine;

public class GeneralHomeMenu : MonoBehaviour
{

	// 表示ラベルの設定.
	public string Label
	{
		set { transform.Find ("Label").GetComponent<UILabel> ().text = value; }
	}

	// 通知数の設定.
	public int NotifyCount
	{
		set {
			if (value != 0) {
				transform.Find ("NotifyCount").gameObject.SetActive (true);
				transform.Find ("NotifyCount/Label").GetComponent<UILabel> ().text = value.ToString ();
			}
		}
	}
}
