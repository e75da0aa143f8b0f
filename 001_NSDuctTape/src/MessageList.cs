/*
 * Fetches the messages for one partner id, cached per partner through OneParamData's DataName,
 * with the expiry overridden to five minutes. GetUnreadCount counts the messages whose create_at
 * is strictly later than the last-check time.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// メッセージ一覧。キー 0 は受信箱、それ以外はそのユーザとのやりとり。新しい順。
/// </summary>
public class MessageList : OneParamData<int>
{
	public MessageList(int partner, bool download = true) : base(partner, download) { }

	protected override void GetApiParams(out string apiName, out Dictionary<string, object> apiPars)
	{
		apiName = "DataFetch";
		apiPars = new Dictionary<string, object>() {{ "data", "MessageList" }, { "partner", key }};
	}

	// 他のユーザからいつ届くか分からないので短め
	protected override int ExpireMinutes { get { return 5; } }

	/// <summary>
	/// 最後に確認した時刻より後に届いたメッセージの数。
	/// </summary>
	public int GetUnreadCount(string lastCheck)
	{
		DateTime last = new FuzzyValue(lastCheck).ToDateTime(null);
		int count = 0;
		foreach (var message in Data) if (last < message.Value["create_at"].ToDateTime(null)) count++;
		return count;
	}
}
