/*
 * Builds the "other" submenu popup from one Menu0 template. Awake clones it for each nonempty
 * label into a three-column grid, then hides Menu3, Menu4 and Menu9. Start turns each of those
 * back on when its server flag in AppDefines is set. GeneralHomeLeft calls ShowCountBadge after
 * opening the popup to put friend-request and unread-message counts on Menu2.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// メインメニュー左のその他サブメニュー
/// </summary>
public class GeneralHomeMisc : MonoBehaviour {

	/// <summary>
	/// 横の間隔
	/// </summary>
	private const int INTERVAL_X = 260;

	/// <summary>
	/// 縦の間隔
	/// </summary>
	private const int INTERVAL_Y = 80;

	public void Awake() {
		var labels = new string[] { "", "オプション", "フレンド", "図鑑",
			"アチーブメント", "ヘルプ", "友人招待", "データ引き継ぎ", "SNS連携", "コード入力", "ミッション", "レビュー投稿"
		};

		// 適当すぎるｗ
		var original = transform.Find("Menu0");
		// Index 0 is Menu0 itself, so cloning starts at 1.
		for(int i = 1; i < labels.Length; i++) {
			if(labels[i] == string.Empty) continue;

			var clone = Instantiate(original.gameObject) as GameObject;
			clone.transform.name = "Menu" + i;
			clone.SetParentEx(gameObject, false);
			// Column is i % 3 and row is i / 3: i = 4 lands one column right (+260) and one row
			// down (-80) from Menu0.
			clone.transform.localPosition = new Vector3(original.localPosition.x + INTERVAL_X * (i % 3), original.localPosition.y - INTERVAL_Y * (i / 3), 0);
			clone.transform.Find("Label").GetComponent<UILabel>().text = labels[i];
		}

		// 隠しメニューは非表示に
		transform.Find("Menu3").gameObject.SetActive(false);
		transform.Find("Menu4").gameObject.SetActive(false);
		transform.Find("Menu9").gameObject.SetActive(false);
	}

	public IEnumerator Start() {
		var defines = new AppDefines();
		yield return StartCoroutine(ServerData.WaitForDownloads());

		// Each hidden menu reappears only if its flag is set; an unset flag leaves it hidden.
		if(defines["open_dictionary"]) transform.Find("Menu3").gameObject.SetActive(true);
		if(defines["open_trophies"]) transform.Find("Menu4").gameObject.SetActive(true);
		if(defines["open_voucher"]) transform.Find("Menu9").gameObject.SetActive(true);
	}

	public void ShowCountBadge(int receipt, int message) {
		// The first badge sits at -10; a second one moves 40 further to 30.
		int offsetY = -10;
		
		if(receipt > 0) {
			var countBadge = (Instantiate(transform.Find("NotifyCount").gameObject) as GameObject).transform;
			countBadge.SetParentEx(transform.Find("Menu2"), false);
			countBadge.GetComponent<UIRect>().AnchorCornered(countBadge.parent, UIAnchor.Side.TopRight, offsetY, -20);
			countBadge.Find("Label").GetComponent<UILabel>().text = receipt.ToString();
			countBadge.gameObject.SetActive(true);
			offsetY += 40;
		}

		if(message > 0) {
			var countBadge = (Instantiate(transform.Find("NotifyCount").gameObject) as GameObject).transform;
			countBadge.SetParentEx(transform.Find("Menu2"), false);
			countBadge.GetComponent<UIRect>().AnchorCornered(countBadge.parent, UIAnchor.Side.TopRight, offsetY, -20);
			countBadge.Find("Label").GetComponent<UILabel>().text = message.ToString();
			countBadge.gameObject.SetActive(true);
			offsetY += 40;
		}
	}

	public void OnCloseClick() {
		GeneralTop.Veil.ClosePopup();
	}
}
