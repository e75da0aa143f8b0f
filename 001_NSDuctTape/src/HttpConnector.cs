/*
 * Sends HTTP requests with WWW and waits for them in coroutines on a hidden object that survives
 * scene loads, created on first getInstance. Request encodes parameters as a query or a form body.
 * Wait reports SUCCESS when the WWW error is empty and FAILURE otherwise, passing the WWW along
 * either way.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// WWW による HTTP 通信を受け持つ。シーンをまたいで残る隠しオブジェクト上でコルーチンを回す。
/// </summary>
public class HttpConnector : MonoBehaviour
{
	public enum Method { Get, Post }
	public enum Status { SUCCESS, FAILURE }

	public delegate void Callback(Status status, WWW www);

	private static HttpConnector instance;

	public static HttpConnector getInstance()
	{
		if (instance == null) {
			GameObject go = new GameObject("__HttpConnector__");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<HttpConnector>();
		}
		return instance;
	}

	public void Get(string url, Callback callback)
	{
		Request(Method.Get, url, null, callback);
	}

	/// <summary>
	/// パラメータは GET ならクエリ文字列、POST ならフォーム本文として送る。
	/// </summary>
	public void Request(Method method, string url, IDictionary parameters, Callback callback)
	{
		string query = Encode(parameters);
		WWW www;
		if (method == Method.Get) {
			// Joins with & when the URL already has a query, so "a?x=1" plus "uid=7" gives
			// "a?x=1&uid=7". An empty query leaves the URL unchanged.
			if (query.Length > 0) url += (url.Contains("?") ? "&" : "?") + query;
			www = new WWW(url);
		} else {
			var headers = new Dictionary<string, string>() {{ "Content-Type", "application/x-www-form-urlencoded" }};
			www = new WWW(url, Encoding.UTF8.GetBytes(query), headers);
		}
		StartCoroutine(Wait(www, callback));
	}

	private IEnumerator Wait(WWW www, Callback callback)
	{
		yield return www;
		if (callback != null) callback(string.IsNullOrEmpty(www.error) ? Status.SUCCESS : Status.FAILURE, www);
	}

	/// <summary>
	/// 値が一覧や辞書なら JSON 文字列にする。
	/// </summary>
	private static string Encode(IDictionary parameters)
	{
		if (parameters == null) return string.Empty;
		var buf = new List<string>();
		foreach (DictionaryEntry pair in parameters) {
			object v = pair.Value;
			// Null becomes empty and a bool becomes 1 or 0. Other scalars use invariant culture,
			// so decimals keep a dot. Keys and values are then percent-escaped.
			string s = v == null ? string.Empty
				: v is bool ? ((bool)v ? "1" : "0")
				: (v is IList || v is IDictionary) ? PLMiniJSON.Json.Serializer.Serialize(v, false)
				: Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
			buf.Add(Uri.EscapeDataString(pair.Key.ToString()) + "=" + Uri.EscapeDataString(s));
		}
		return string.Join("&", buf.ToArray());
	}
}
