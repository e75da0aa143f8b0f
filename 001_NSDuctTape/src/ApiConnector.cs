/*
 * Wraps HttpConnector to call the game server. Every request gets the device uid added to its
 * parameters, and the JSON reply is parsed into a FuzzyValue. Only a reply whose status is
 * "success" reaches the caller's callback, carrying its data. A failure overwrites the shared
 * errorCode and errorStack, then either messages errorHandlerObject or logs an error. The single
 * instance is created on first getInstance, which reads or creates the uid file. Post calls
 * ServerData.OnDataUpdate both before sending and again after success.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// ゲームサーバの API を呼ぶ。{ApiUrl}/api/{API名} に uid とパラメータを送り、
/// {"status": "success"|"error", "data": ..., "error": {"code": n, "stack": [...]}} を受け取る。
/// 失敗は errorHandlerObject に NetworkError として伝え、コールバックは呼ばない。
/// </summary>
public class ApiConnector
{
	public enum ApiName { Echo, UnitList, Registration, DeckEdit, MarchBegin, MarchUpdate, MarchResult, EditProfile, QuestTest }

	public class Response
	{
		public enum Status { Success, Error }

		public Status status;
		public object data;
	}

	public delegate void Callback(Response response);

	private static ApiConnector instance;

	public static ApiConnector getInstance()
	{
		if (instance == null) instance = new ApiConnector();
		return instance;
	}

	// エラー通知先。NetworkError メッセージを受け取る。
	public GameObject errorHandlerObject;

	// 端末ごとのユーザ識別子。初回に作って永続フォルダに保存する。
	public string uid;

	private int errorCode;
	private List<string> errorStack = new List<string>();

	/// <summary>
	/// Reads the saved uid. If the file is missing or blank, it creates the folder and stores a new
	/// GUID in format N, which is 32 hex digits without dashes.
	/// </summary>
	private ApiConnector()
	{
		string path = MyApplication.persistentDataPath + "uid";
		if (File.Exists(path)) uid = File.ReadAllText(path).Trim();
		if (string.IsNullOrEmpty(uid)) {
			Directory.CreateDirectory(MyApplication.persistentDataPath);
			uid = Guid.NewGuid().ToString("N");
			File.WriteAllText(path, uid);
		}
	}

	public int getErrorCode() { return errorCode; }
	public string[] getErrorStack() { return errorStack.ToArray(); }

	public void Get(ApiName api, IDictionary parameters, Callback callback = null) { Get(api.ToString(), parameters, callback); }
	public void Post(ApiName api, IDictionary parameters, Callback callback = null) { Post(api.ToString(), parameters, callback); }

	public void Get(string api, IDictionary parameters, Callback callback = null)
	{
		Send(HttpConnector.Method.Get, api, parameters, callback);
	}

	/// <summary>
	/// POST はサーバのデータを変える操作なので、送る時（すぐ開く画面が取り直すように）と成功した時に
	/// 該当するキャッシュを捨て、それからコールバックする。
	/// </summary>
	public void Post(string api, IDictionary parameters, Callback callback = null)
	{
		Send(HttpConnector.Method.Post, api, parameters, callback);
	}

	private void Send(HttpConnector.Method method, string api, IDictionary parameters, Callback callback)
	{
		var pars = new Dictionary<string, object>();
		// Copies the caller's entries into a new dictionary with string keys. uid is set last, so
		// it overrides any uid key the caller passed.
		if (parameters != null) foreach (DictionaryEntry pair in parameters) pars[pair.Key.ToString()] = pair.Value;
		pars["uid"] = uid;
		if (method == HttpConnector.Method.Post) ServerData.OnDataUpdate(api, parameters);

		HttpConnector.getInstance().Request(method, MyApplication.ApiUrl + "/api/" + api, pars,
			delegate(HttpConnector.Status status, WWW www) {
				FuzzyValue answer = new FuzzyValue(null);
				if (status == HttpConnector.Status.SUCCESS) answer = new FuzzyValue(PLMiniJSON.Json.Deserialize(www.text));

				// errorStack is cleared first, so it holds only this failure. A transport failure
				// leaves answer null and is recorded as code -1 with the WWW error text. A server
				// error copies the server's code and stack lines instead.
				if ((string)answer["status"] != "success") {
					errorStack.Clear();
					if (answer.IsNull()) {
						errorCode = -1;
						errorStack.Add(string.Format("{0}: {1}", api, www.error));
					} else {
						errorCode = (int)answer["error"]["code"];
						foreach (var line in answer["error"]["stack"].Values) errorStack.Add((string)line);
					}
					if (errorHandlerObject != null) errorHandlerObject.SendMessage("NetworkError");
					else Debug.LogError(string.Format("API {0} failed: {1} {2}", api, errorCode, string.Join(" / ", errorStack.ToArray())));
					return;
				}

				if (method == HttpConnector.Method.Post) ServerData.OnDataUpdate(api, parameters);
				if (callback != null) callback(new Response { status = Response.Status.Success, data = answer["data"].Value });
			});
	}
}
