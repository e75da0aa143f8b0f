/*
 * Fetches the list of users who can act as supporters, through the FriendSearch API with
 * for=supporter.
 */
using System.Collections.Generic;

public class SupportUsers : ServerData
{
    public SupportUsers(bool download = true) : base(download) { }

    protected override void GetApiParams(out string apiName, out Dictionary<string, object> apiPars)
    {
        apiName = "FriendSearch";
        apiPars = new Dictionary<string, object>() {{ "for", "supporter" }};
    }

    /// <summary>
    /// 999999 minutes caps the lifetime at 59,999,940 seconds. In practice the server's
    /// _cache_seconds or a CoinUse/QuestStart event ends it.
    /// </summary>
    protected override int ExpireMinutes { get { return 999999; } }
}
