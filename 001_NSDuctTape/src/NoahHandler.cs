using UnityEngine;

/// <summary>
/// 広告SDK(Noah)の応答を受けるオブジェクト. ADHandler は下の static の値を見て進む.
/// </summary>
public class NoahHandler : MonoBehaviour
{
	// 広告サービスの鍵とアクションID (ここには無いので空のまま)
	public static string consumer_key = string.Empty;
	public static string secret_key = string.Empty;
	public static string action_id = string.Empty;

	public static bool connect_call;	// 接続 (バナー要求) の応答待ち
	public static bool reconnect;		// 接続できた
	public static int commit_rt;		// 0:応答なし 1:OK 2:済み -1:失敗
	public static int b_view;			// 0:応答なし 1:表示 -1:失敗
	public static bool BannerClose;		// バナーが閉じられた

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnConnect(string result)
	{
		reconnect = (result == "1");
		connect_call = false;
	}

	void OnCommit(string result)
	{
		commit_rt = int.Parse(result);
	}

	void OnBannerView(string result)
	{
		b_view = int.Parse(result);
	}
}
