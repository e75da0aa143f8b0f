/*
 * Builds a table of test requests with one entry per ApiConnector.ApiName value, and lets the user
 * send them from an on-screen list. Start fetches the connector singleton and gives every API a
 * GET entry with no parameters. It then overrides some entries with POST and fixed parameter
 * dictionaries. OnGUI draws up and down buttons around at most three API buttons, starting at
 * offset and wrapping around the key list. Pressing an API button sends its stored request and
 * ignores the response.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/**
 * API接続テスト用クラス.
 */

public class ApiTest2 : MonoBehaviour
{
	private ApiConnector		connector;
	/// <summary>
	/// Index into the key list of the first API button shown. It starts at 0, and the arrow buttons
	/// keep it in 0..list.Length-1.
	/// </summary>
	private int							offset;

	private class ApiData
	{
		/**
		 * POST/GETの種類.
		 */
		public HttpConnector.Method method;

		/**
		 * Parameters.
		 */
		public Dictionary<string, object> parameters;
	}

	/**
	 * テスト用Api定義.
	 */
	private Dictionary<ApiConnector.ApiName, ApiData> apis
		= new Dictionary<ApiConnector.ApiName, ApiData> ();

	/**
	 * 初期化.
	 */
	private void Start ()
	{
		connector = ApiConnector.getInstance ();
		connector.errorHandlerObject = gameObject;
		connector.uid = "YOUR_UID";

		// APIをテスト用リストに登録
		foreach (ApiConnector.ApiName api in System.Enum.GetValues (typeof(ApiConnector.ApiName))) {
			// Each API gets a new ApiData, so the overrides below change only that API's entry.
			var v = new ApiData ();

			// GETで送信するよ
			v.method = HttpConnector.Method.Get;

			// 引数はないよ
			v.parameters = null;

			// 突っ込む
			apis.Add (api, v);
		}

		// GETを発行するよ
		apis [ApiConnector.ApiName.Echo].method = HttpConnector.Method.Get;
		apis [ApiConnector.ApiName.Echo].parameters = null;

		apis [ApiConnector.ApiName.UnitList].method = HttpConnector.Method.Get;
		apis [ApiConnector.ApiName.UnitList].parameters = null;

		// POSTするよ
		Dictionary<string, object> p;

		// ニックネーム変えるよ
		p = new Dictionary<string, object> ();
		// Each group gets a new dictionary, so no two APIs share one parameter set.
		p ["nickname"] = "TestUser";
		apis [ApiConnector.ApiName.Registration].method = HttpConnector.Method.Post;
		apis [ApiConnector.ApiName.Registration].parameters = p;

		// デッキ操作するよ
		p = new Dictionary<string, object> ();
		p ["deck"] = 0;
		p ["position"] = 0;
		p ["solid"] = 0;
		apis [ApiConnector.ApiName.DeckEdit].method = HttpConnector.Method.Post;
		apis [ApiConnector.ApiName.DeckEdit].parameters = p;

		// クエストを開始するよ
		p = new Dictionary<string, object> ();
		p ["march"] = 0;
		apis [ApiConnector.ApiName.MarchBegin].method = HttpConnector.Method.Get;
		apis [ApiConnector.ApiName.MarchBegin].parameters = p;

		// クエストの状態を更新するよ
		p = new Dictionary<string, object> ();
		p ["march"] = 0;
		p ["update"] = "goal";
		p ["turn"] = 0;
		p ["combo"] = 0;
		p ["death"] = 0;
		apis [ApiConnector.ApiName.MarchUpdate].method = HttpConnector.Method.Post;
		apis [ApiConnector.ApiName.MarchUpdate].parameters = p;

		// クエストの結果を見るよ
		p = new Dictionary<string, object> ();
		p ["march"] = 0;
		apis [ApiConnector.ApiName.MarchResult].method = HttpConnector.Method.Get;
		apis [ApiConnector.ApiName.MarchResult].parameters = p;

		// プロフィールを編集するよ(nameが入ってないのは手抜き, nameが入っているのにnickname? なんで?)
		p = new Dictionary<string, object> ();
		p ["nickname"] = "TestUser改";
		p ["prof_comment"] = "ミネラルウォーターは、すでに水としての生命力を失っている。";
		apis [ApiConnector.ApiName.EditProfile].method = HttpConnector.Method.Post;
		apis [ApiConnector.ApiName.EditProfile].parameters = p;
	}

	/**
	 * 更新.
	 */
	private void OnGUI ()
	{
		// テスト用Apiのリストをとるよ
		ApiConnector.ApiName[] list = apis.Keys.ToArray ();

		// 一つまえ
		if (GUI.Button (new Rect (10, 10, 300, 80), "▲")) {
			--offset;

			// Stepping back from 0 wraps to the last key; for example, with 8 APIs, offset becomes
			// 7.
			if (offset < 0) { offset = list.Length - 1; }
		}

		// ボタン3つ分表示するよ
		for (int i = 0; i < Mathf.Min(3, list.Length); ++i) {

			// offsetから順番に + 3表示する
			var index = offset + i;

			if (index < 0) {
				// 範囲外だから折り返しておくよ
				index = list.Length - 1 + index;
			} else if (list.Length - 1 < index) {
				// Wraps past the end of the list: with 8 APIs and offset 7, the three buttons show
				// indices 7, 0 and 1.
				index -= list.Length;
			}

			// ボタン表示
			if (GUI.Button (new Rect (10, 110 + 100 * i, 300, 80), list [index].ToString ())) {

				// ここにAPIをガチャガチャ叩く処理を書くといいよ
				ApiData data = apis [list [index]];

				// Any method other than Get is sent with Post, and the empty callbacks discard the
				// response.
				if (data.method == HttpConnector.Method.Get) {
					connector.Get (list [index], data.parameters, response => {});
				} else {
					connector.Post (list [index], data.parameters, response => { });
				}
			}
		}

		// 一つあと
		if (GUI.Button (new Rect (10, 410, 300, 80), "▼")) {

			++offset;

			// Stepping forward past the last key wraps offset back to 0.
			if (list.Length - 1 < offset) { offset = 0; }
		}
	}

	//エラーだった時の処理だよ
	private void NetworkError ()
	{
		//エラーの処理がここに来るよ
		Debug.Log ("エラーコード: " + connector.getErrorCode ());
		// Logs each entry of the connector's error stack after the error code.
		foreach (string error in connector.getErrorStack ())
			Debug.Log (error);
	}
}
