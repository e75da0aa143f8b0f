/*
 * Fills one message row from a message record: the body, the sender's nickname, a formatted date,
 * a friend marker, a profile button that may be disabled, and a 72x72 sender visual. It stores the
 * message id, the row index and the sender id so that its click handlers can later delete the
 * message, open the sender's profile, or show the full body in a popup. Deleting posts a
 * "MessageEdit" request and then asks the DelMessageList controller to relayout the rows. SetForm
 * must run before any handler, and the list assigns controller only after SetForm returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DelMessageForm : MonoBehaviour {

	public DelMessageList controller;

	// ユーザビジュアルのプレファブをInspectorから指定("UserInfoVisual")
	public GameObject VisualPrefab;

	private int mesID;
	private int formID;
	private int uID;
	private int profBtMode;

	//リストにセットされる前に呼び出され、表示用設定を行う
	public void SetForm(FuzzyValue data, int fID, int profNo) {
		
		FriendUsers status = new FriendUsers(true);
		// The message id arrives as a string and is parsed here; a non-numeric value throws before
		// any label is filled.
		mesID = int.Parse((string)data["message_id"]);
		formID = fID;
		profBtMode = profNo;
		
		UILabel label1 = transform.Find("messageLabel").gameObject.GetComponent<UILabel>();
		label1.text = ((string)data["body"]);

		UILabel label2 = transform.Find("playerBt/playerLabel").gameObject.GetComponent<UILabel>();
		label2.text = ((string)data["sender"]["nickname"]);

		UILabel label3 = transform.Find("dateLabel").gameObject.GetComponent<UILabel>();
		string time = (string)data["create_at"];
		DateTime dt = DateTime.Parse(time);
		// Shows month and day without leading zeros and the time on a 24-hour clock.
		label3.text = dt.ToString("M/d HH:mm") + "[-]";


		GameObject friend = transform.Find("friend").gameObject;
		// The friend marker is switched on or off explicitly, so a reused prefab cannot keep an
		// earlier row's state.
		if(status.IsFriend((int)data["sender"]["user_id"])){
			friend.SetActive(true);
		}
		else{
			friend.SetActive(false);
		}
		
		// Only mode 0 disables the profile button; any other value leaves the button as the prefab
		// set it.
		if(profBtMode == 0){
			UIButton btn = transform.Find("playerBt").GetComponent<UIButton>();
			btn.isEnabled = false;
		}
		
		uID = int.Parse( (string)data["sender"]["user_id"] );



		// The sender visual is parented to this row and placed at x -335, at the left edge of the
		// row, and then resized to 72x72.
		GameObject clone = (GameObject)Instantiate(VisualPrefab);
		clone.SetParentEx(gameObject);
		clone.transform.localPosition = new Vector3(-335f, 0f, 0f);
		clone.GetComponent<UITexture>().width = 72;
		clone.GetComponent<UITexture>().height = 72;
		clone.GetComponent<UnitVisual>().Show (data["sender"]);



	}
	
	public void onClickDelBt(){
		// Both steps run only after the user confirms. DeleteMessage does not wait for the server,
		// so the row is hidden at once, whatever the server replies.
		GeneralTop.Veil.OkCancelMessage("メッセージを削除しますか？", () => {
			DeleteMessage(mesID);
			controller.refreshDelList(formID);
		}, "normal", "はい");
	}

	// プロフィールボタンが押されたとき
	public void onClickPlayerBt(){
		GeneralTop.Backer.PushBackHistory();
		GeneralTop.Instance.ChangeRoom(Room.Profile, "info", uID);
	}

	// メッセージボタンが押されたとき
	public void onMessageBt(){
		// Copies the label's current text into the popup's own label before the popup is opened.
		string mesStr = transform.Find("messageLabel").GetComponent<UILabel>().text;
		transform.Find("MessagePopup").GetComponent<UILabel>().text = mesStr;
		GeneralTop.Veil.PopupWindow(transform.Find("MessagePopup").gameObject);
	}

	// メッセージを１件削除する
	private void DeleteMessage(int messageId) {
		var param = new Dictionary<string, object> {
			{"message", messageId},
			{"edit", "delete"} // add/edit/delete のいずれか。
		};
		// The response is ignored; success or failure of the delete has no effect on the UI.
		ApiConnector.getInstance().Post("MessageEdit", param, response => {
			// do nothing
		});
	}



}
