/*
 * User ID search. Start shows the player's own ID in dotted form and disables the search button,
 * and idInputChk enables it once the input label has text. onClickfBt1 strips separators from the
 * input, parses it and runs FindById. FindById fetches the profile and then shows either a single
 * result window below the input or a not-found popup. onClickfBt2 switches to the random-search
 * room.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using TeamUtility.Serialization.FastJson;


/// <summary>
/// ユーザーID検索画面
/// </summary>
public class GeneralUserFind : GeneralRoom
{
	public GameObject idFindPrefab;
	GameObject idFindWindow;

	/// <summary>
	/// IDが検索と合致するか
	/// </summary>
	IEnumerator FindById(int userId)
	{
		var user = new UserProfile(userId, true);
		yield return StartCoroutine(user);
		// The profile's Data is tested as a truth value; a false result is treated as no such
		// user.
		if (user.Data)
		{
			Debug.Log(user.Data);
			Debug.Log("おるらしい");

			// Hides the random-search panel so the result window takes its place. Searching again
			// replaces the earlier window.
			GameObject randomFi = transform.Find( "randomFind" ).gameObject;
			randomFi.SetActive(false);

			//検索したIDウィンドーを追加表示
			if (idFindWindow != null) Destroy(idFindWindow);
			idFindWindow = (Instantiate(idFindPrefab) as GameObject);
			idFindWindow.transform.name = "idFwindow";
			idFindWindow.SetParentEx(gameObject, false);
			
			//id入力ウィンドウの下につける
			idFindWindow.transform.localPosition = new Vector3(0 ,-65 ,0);

			//サーバから取得した値か
			idFindWindow.GetComponent<UserEntry>().Data = user.Data;
		}
		else
		{
			Debug.Log("いないっす");
			GeneralTop.Veil.PopupMessage( "入力されたIDは見つかりませんでした。" );
		}
	}
	
	private IEnumerator Start()
	{
		var status = new PlayerStatus(true);
		yield return StartCoroutine(ServerData.WaitForDownloads());

		UIButton idInputBt_sw = transform.Find( "idFind/fBt1" ).GetComponent<UIButton>();
		idInputBt_sw.isEnabled = false;

		// Same grouping as the other ID labels: 1234567 shows as 1.234.567 where the group
		// separator is a comma.
		int idnum = (int)status["user_id"];				//MyID
		string idstr = string.Format("{0:#,0}", idnum);	//文字列化
		string idstr2 = idstr.Replace(",", ".");		//「.」に変換
		transform.Find( "ID_Field/number" ).GetComponent<UILabel>().text = idstr2;
	}
	
	public void onClickfBt1()
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );
		
		UILabel input_f = transform.Find("idFind/input/Label").GetComponent<UILabel>();		//入力欄

		string input = input_f.text;
		// Dots, commas, hyphens and spaces are removed, so a pasted dotted ID like 1.234.567
		// parses to 1234567. TryParse still fails on empty text, letters, or values beyond the int
		// range.
		input = input.Replace(".", string.Empty);
		input = input.Replace(",", string.Empty);
		input = input.Replace("-", string.Empty);
		input = input.Replace(" ", string.Empty);
		
		int cash;
		if (int.TryParse(input, out cash))
		{
			Debug.Log("番号は\u3000" + cash + "\u3000番です。");
			UIInput newInput = transform.Find( "idFind/input" ).GetComponent<UIInput>();
			// Writes the cleaned digits back into the field so the user sees the exact ID that was
			// searched.
			newInput.value = input;
			StartCoroutine(FindById(cash));
		}
		else
		{
			Debug.Log("得体のしれない文字？");	//検索ボタン押したのに無反応よりいいと思う。
			GeneralTop.Veil.PopupMessage( "入力されたIDは見つかりませんでした。" );
		}
	}
	
	public void onClickfBt2()	//「ランダムに探す」ボタンを押した時
	{
		ManagerSFX.Play( DataSFX.content.s01_btn );
		// Records this room in the back history before leaving, so going back returns to the ID
		// search.
		GeneralTop.Backer.PushBackHistory( Room.UserFind );
		GeneralTop.Instance.ChangeRoom( Room.UserRandom );
	}
	
	public void idInputChk()	//入力フィールドに変更が加えられた時
	{
		UIButton btn1 = transform.Find("idFind/fBt1").GetComponent<UIButton>();
		UILabel idIn = transform.Find("idFind/input/Label").GetComponent<UILabel>();
		if (idIn.text == string.Empty)
		{
			Debug.Log("何も入っていない！！");
			// Disabling on empty text keeps the search from running with nothing to parse.
			btn1.isEnabled = false;
		}
		else
		{
			Debug.Log(idIn.text);
			btn1.isEnabled = true;
		}
	}
}
