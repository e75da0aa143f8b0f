/*
 * Drives the registration screen. Start waits for AppDefines to load, then uses nickname_length to
 * cap the nickname input and label the limit. OnNicknameSubmit posts the sanitized nickname and
 * inviter to "Registration", and OnHandoverClick posts a sanitized passcode to "UserHandover".
 * Both handlers share the communicating flag, so only one request runs at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RegistrationScene : MonoBehaviour
{
	bool communicating;

	void Awake ()
	{

	}

	IEnumerator Start ()
	{
		AppDefines defines = new AppDefines ();
		// Yielding on StartCoroutine waits for the defines coroutine to finish before its values
		// are read below.
		yield return StartCoroutine (defines);

		transform.Find ("RegisterNew/Name/Input").GetComponent<UIInput> ().characterLimit = (int)defines ["nickname_length"];
		transform.Find ("RegisterNew/Name/Remark").GetComponent<UILabel> ().text = string.Format ("({0}文字まで)", defines ["nickname_length"]);
	}

	public void OnNicknameSubmit ()
	{
		if (communicating)
			return;
		// The flag is cleared only in the response callback, so if that callback never runs, both
		// buttons stay blocked.
		communicating = true;

		ManagerSFX.Play (DataSFX.content.s01_btn);

		string nickname = MyUtil.Sanitize(transform.Find ("RegisterNew/Name/Input").GetComponent<UIInput> ().value, false);
		string inviter = MyUtil.Sanitize (transform.Find ("RegisterNew/Invite/Input").GetComponent<UIInput> ().value, false);

		var post = new Dictionary<string,string> ();
		post.Add ("nickname", nickname);
		post.Add ("inviter", inviter);

		ApiConnector.getInstance().Post ("Registration", post, (ApiConnector.Response response) => {
			var data = new FuzzyValue(response.data);
			communicating = false;

			// "ok" moves on to the Prologue and "wrong_id" shows a warning. Any other result only
			// re-enables the buttons.
			if ((string)data["result"] == "ok") {
				MyApplication.LoadLevel ("Prologue");
				ManagerBGM.Stop ();
				BgmSup.set_home_bgm_flag = false;
			} else if ((string)data["result"] == "wrong_id") {
				transform.Find ("VeilDialogue").GetComponent<VeilDialogue>().PopupMessage("招待ユーザのIDが正しくありません。", "warning");
			}
		});
	}

	public void OnHandoverClick ()
	{
		if (communicating)
			return;
		communicating = true;

		ManagerSFX.Play (DataSFX.content.s01_btn);

		string passcode = MyUtil.Sanitize (transform.Find ("Handover/Passcode/Input").GetComponent<UIInput> ().value, false);


		var post = new Dictionary<string,string> ();
		post.Add ("passcode", passcode);

		ApiConnector.getInstance().Post ("UserHandover", post, (ApiConnector.Response response) => {
			var data = new FuzzyValue(response.data);
			communicating = false;

			// Only "ng" counts as failure. Every other result clears the cache and shows a popup;
			// that popup's callback calls setGuid on the ADSupport object and loads Title.
			if ((string)data["result"] == "ng") {
				transform.Find ("VeilDialogue").GetComponent<VeilDialogue>().PopupMessage("パスコードが間違っています\nパスコードをお確かめの上、もう一度入力してください。", "warning");
			} else {
                ServerData.RemoveCacheAll();
				transform.Find ("VeilDialogue").GetComponent<VeilDialogue>().PopupMessage("データ引き継ぎ処理を行いました。", "normal", (GameObject popup) => {
                    GameObject.Find("ADSupport").GetComponent<ADHandler>().setGuid();
                    MyApplication.LoadLevel ("Title");
				});
			}
		});
	}
}
