/*
 * Builds the home screen's left menu and its count badges. Awake clones Menu0 into Menu1 to Menu3,
 * taking the sprite and label for each from MenuGraphics and MenuLabels at indexes 1 to 3, so both
 * arrays need at least four entries. RefreshCountBadge downloads friend requests, messages,
 * packets, announcements, missions and status, clears old badges, then adds one badge per nonzero
 * count. Menu0 can get two badges side by side. The friend and message counts, and status, are
 * kept for the Misc popup and the inquiry mail. The click handlers switch on the pressed button's
 * name to open a popup or change room.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メインメニュー左部品
/// </summary>
public class GeneralHomeLeft : MonoBehaviour {

	public Sprite[] MenuGraphics;//(0 「その他」;1「ボックス」;2「お知らせ」;3「ミッション」)

	public GameObject TermsDisplayer;
 

	public string[] MenuLabels = new string[]{ "その他", "ボックス", "お知らせ", "ミッション" };
	
	private PlayerStatus status;
	private int friendReceipt;
	private int messageUnread;

	/// <summary>
	/// 起こし
	/// </summary>
	private void Awake() {
		for(int i = 1; i <= 3; i++) {
			//Instantiateすると　(Clone)つくのどうしてほしいねん。
			var go = Instantiate(transform.Find("Menu0").gameObject) as GameObject;
			go.name = "Menu" + i;
			go.transform.SetParentEx(transform, false);
			// Clones sit 100 units apart below y = -50: Menu1 at -150, Menu3 at -350; Menu0 keeps
			// its prefab position.
			go.transform.localPosition = new Vector3(0, -50 - 100 * i, 0);
			go.GetComponent<UI2DSprite>().sprite2D = MenuGraphics[i];
			go.GetComponent<UIButton>().normalSprite2D = MenuGraphics[i];
			go.transform.Find("Label").GetComponent<UILabel>().text = MenuLabels[i];
		}
		// Only Menu3's label gets tighter character spacing.
		transform.Find("Menu3/Label").GetComponent<UILabel>().spacingX = -4;
	}

	public void RefreshCountBadge() {
		StartCoroutine(_RefreshCountBadge());
	}

	private IEnumerator _RefreshCountBadge() {
		var receipt = new FriendRequests("receipt", true);
		var messages = new MessageList(0, true);
		var packets = new PlayerPackets(true);
		var announces = new AppAnnounces(true);
		var missions = new PlayerMissions(true);
		status = new PlayerStatus(true);
		yield return StartCoroutine(ServerData.WaitForDownloads());

		// Clearing first keeps repeated refreshes from stacking badges.
		ClearCountBadge();

		ShowCountBadge("Menu0", receipt.Data.Count);
		ShowCountBadge("Menu0", messages.GetUnreadCount(status["message_last_check"]));
		ShowCountBadge("Menu1", packets.Data.Count);
		ShowCountBadge("Menu2", announces.GetUnreadCount(status["announce_last_check"]));
		ShowCountBadge("Menu3", missions.GetAccomplishedCount(string.Empty));

		// These cached counts stay 0 until a refresh completes, and OnMenuButtonClick passes them
		// to the Misc popup.
		friendReceipt = receipt.Data.Count;
		messageUnread = messages.GetUnreadCount(status["message_last_check"]);
	}

	/// <summary>
	/// カウントバッジを表示する
	/// </summary>
	private void ShowCountBadge(string menu, int count) {
		var menuTransform = transform.Find(menu);

		// カウントが0なら表示処理は不要
		if(count == 0) return;

		// 重なり順のため、同名オブジェクトの数をかぞえる
		int sameCount = 0;
		// Each existing badge moves the next one right by 40: the first on Menu0 at -23, the
		// second at 17.
		for(int i = 0; i < menuTransform.childCount; i++) {
			if(menuTransform.GetChild(i).name == "CountBadge") sameCount++;
		}

		// The CountBadge template is a direct child of this object; the clone is renamed to
		// exactly "CountBadge" so later counting and clearing match it.
		Transform countBadge = (Instantiate(transform.Find("CountBadge").gameObject) as GameObject).transform;
		countBadge.SetParentEx(menuTransform, false);
		countBadge.gameObject.SetActive(true);

		countBadge.name = "CountBadge";
		countBadge.GetComponent<UIRect>().AnchorCornered(countBadge.parent, UIAnchor.Side.TopRight, -23 + 40 * sameCount, 10);
		countBadge.Find("Label").GetComponent<UILabel>().text = count.ToString();
	}

	/// <summary>
	/// カウントバッジを消去する
	/// </summary>
	private void ClearCountBadge() {
		// Covers Menu0 to Menu3, matching the menus Awake creates.
		for(int i = 0; i <= 3; i++) {
			var menuTransform = transform.Find("Menu" + i);

			for(int j = 0; j < menuTransform.childCount; j++) {
				if(menuTransform.GetChild(j).name == "CountBadge") {
					// Renamed so ShowCountBadge no longer counts it before it is gone.
					menuTransform.GetChild(j).name = "CountBadgeRemoved";
					Destroy(menuTransform.GetChild(j).gameObject);
				}
			}
		}
	}

	public void OnMenuButtonClick() {
		ManagerSFX.Play(DataSFX.content.s01_btn);

		// Menu0 opens a popup over the home screen, so only real room changes push back history.
		if(UIButton.current.name != "Menu0") GeneralTop.Backer.PushBackHistory();

		switch(UIButton.current.name) {
		case "Menu0":
			var window = GeneralTop.Veil.PopupWindow(transform.Find("MiscMenu").gameObject);
			window.GetComponent<GeneralHomeMisc>().ShowCountBadge(friendReceipt, messageUnread);
			break;
		case "Menu1":
			GeneralTop.Instance.ChangeRoom(Room.Packet);
			break;
		case "Menu2":
			GeneralTop.Instance.ChangeRoom(Room.Information);
			break;
		case "Menu3":
			GeneralTop.Instance.ChangeRoom(Room.Mission);
			break;
		}
	}

	/// <summary>
	/// Button names Menu0 to Menu11 match the clones GeneralHomeMisc builds from its label list.
	/// </summary>
	public void OnMiscButtonClick() {
		GeneralTop.Backer.PushBackHistory();
		GeneralTop.Veil.ClosePopup();
		
		switch(UIButton.current.name) {
		case "Menu0":
			GeneralTop.Instance.ChangeRoom(Room.Profile);
			break;
		case "Menu1":
			GeneralTop.Instance.ChangeRoom(Room.Option);
			break;
		case "Menu2":
			GeneralTop.Instance.ChangeRoom(Room.FriendTop);
			break;
		case "Menu3":
			GeneralTop.Instance.ChangeRoom(Room.Album);
			break;
		case "Menu4":
			GeneralTop.Instance.ChangeRoom(Room.Achievement);
			break;
		case "Menu5":
			GeneralTop.Instance.ChangeRoom(Room.Help);
			break;
		case "Menu6":
			GeneralTop.Instance.ChangeRoom(Room.Invitation);
			break;
		case "Menu7":
			GeneralTop.Instance.ChangeRoom(Room.Handover);
			break;
		case "Menu8":
			GeneralTop.Instance.ChangeRoom(Room.Linkage);
			break;
		case "Menu9":
			GeneralTop.Instance.ChangeRoom(Room.Voucher);
			break;
		case "Menu10":
			GeneralTop.Instance.ChangeRoom(Room.Mission);
			break;
		case "Menu11":
			GeneralTop.Instance.ChangeRoom(Room.Review);
			break;
		}
	}

	public void OnTermsButtonClick() {
		GeneralTop.Veil.ClosePopup();

		// Any button not named "Terms" shows the privacy text.
		string filename = UIButton.current.name == "Terms" ? "Terms" : "Privacy";
		var window = GeneralTop.Veil.PopupWindow(TermsDisplayer);
		window.GetComponent<TermsDisplayer>().Show(filename);
	}

	public void OnInquiryButtonClick() {
		GeneralTop.Veil.ClosePopup();


		//ウィンドウ出して発動とか。
		GeneralTop.Veil.PopupMessage("メールソフトを起動しますので、タイトルはそのまま、\n本文にお問い合わせ内容を書いて送信してください。", "normal", window => {
			string mailAddress = "support@studio.example";
			// status is filled by _RefreshCountBadge, so the mail needs a completed refresh to
			// read user_id.
			string mailTitle = string.Format("女子メカ！についての問い合わせ({0})", status["user_id"]);
			string mailBody = string.Format("機種:{0} cv{1}\n\n発生した問題について、日時、画面、操作などを出来るだけ詳しく記入して送信してください。\nご迷惑をおかけします。\n\n",
										MyApplication.deviceName, 29);
			
			// The title and body are URL-escaped so they fit in the mailto query.
			string mailURL = string.Format("mailto:{0}?subject={1}&body={2}",
				mailAddress, WWW.EscapeURL(mailTitle), WWW.EscapeURL(mailBody));
			Debug.Log("メールURL: " + mailURL);
			Application.OpenURL(mailURL);
		});
	}
}
