/*
 * Holds the announcement list. GetUnreadCount counts the entries whose notify_at is strictly later
 * than the given last-check time.
 */
using System;

public class AppAnnounces : ServerData
{
	public AppAnnounces(bool download = true) : base(download) { }

	/// <summary>
	/// 最後に確認した時刻より後に告知されたお知らせの数。
	/// </summary>
	public int GetUnreadCount(string lastCheck)
	{
		DateTime last = new FuzzyValue(lastCheck).ToDateTime(null);
		int count = 0;
		foreach (var announce in Data) if (last < announce.Value["notify_at"].ToDateTime(null)) count++;
		return count;
	}
}
