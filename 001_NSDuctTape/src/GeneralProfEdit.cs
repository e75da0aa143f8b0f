/*
 * Profile edit screen: Start shows the downloaded nickname and comment, and each OK button sends
 * its label text to the server after a local check. A successful post steps back one screen in its
 * callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneralProfEdit : GeneralRoom {

	int comment_max;
	// Use this for initialization
	IEnumerator Start () {
		var prof = new UserProfile(0,syncNow: true);
		var defines = new AppDefines();

		yield return StartCoroutine(ServerData.WaitForDownloads());

		Debug.Log(prof["nickname"]);
		Debug.Log(prof["prof_comment"]);
		Debug.Log(defines["nickname_length"]);	
		Debug.Log(defines["comment_length"]);
		// comment_max stays 0 until this line runs, so any nonempty comment is refused before the
		// download finishes.
		comment_max = (int)defines["comment_length"];

		UILabel nicknameL = transform.Find("nickname/nicknameLabel").GetComponent<UILabel>();
		nicknameL.text = (string)prof["nickname"];
		UILabel profcommentL = transform.Find("profcomment/profcommentLabel").GetComponent<UILabel>();
		profcommentL.text = (string)prof["prof_comment"];

	}
	
	public void nickname_OK_Button()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		UILabel nicknameL = transform.Find("nickname/nicknameLabel").GetComponent<UILabel>();
		string editarea = nicknameL.text;
		
		EditProfile("nickname", editarea);

	}
	
	public void profcomment_OK_Button()
	{
		ManagerSFX.Play(DataSFX.content.s01_btn);
		UILabel nicknameL = transform.Find("profcomment/profcommentLabel").GetComponent<UILabel>();
		string editarea = nicknameL.text;
		
		EditProfile("comment", editarea);

	}
	
	private void EditProfile(string type, string value)
	{
		// 最大文字数確認
		string nick;
		int nickname_err=0;
		switch(type)		{
		case "nickname":
			// The trimmed nickname is the value that gets sent, and a name made only of spaces
			// trims to empty and is refused.
			nick = value.Trim();
			if( nick==string.Empty ) {
				GeneralTop.Veil.PopupMessage("1文字以上必要です。", "warning");
				nickname_err=1;
			}
			else {
				value = nick;
			}
			break;

		case "comment":
			// The limit is inclusive: with a limit of 50, a 50-character comment passes and a
			// 51-character one is refused.
			if (value.Length > comment_max) {
				GeneralTop.Veil.PopupMessage("最大文字数を超えています。("+comment_max+"文字まで)", "warning");
				nickname_err=1;
			}
			break;
		}

		if( nickname_err==0 ) {
			var data = new Dictionary<string, object>();
			data.Add("for", type); //nickname、またはcommentが入る
			data.Add("value", value);
			
			ApiConnector.Callback cb = delegate(ApiConnector.Response response) {
				GeneralTop.Backer.ExecuteBack();
			};
			ApiConnector.getInstance().Post("ProfileEdit", data, cb);
			
			// Runs right after the post is issued, without waiting for the response.
			SealControl();
		}
	}
	
}
