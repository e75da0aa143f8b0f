/*
 * Sends a UserPing request with no parameters each time an object is made.
 */
using System.Collections.Generic;

public class UserPing : ServerData
{
    public UserPing() : base(true) { }

    protected override void GetApiParams(out string apiName, out Dictionary<string, object> apiPars)
    {
        apiName = "UserPing";
        apiPars = null;
    }

    /// <summary>
    /// 0 gives each ping its own key, so pings are never cached or merged.
    /// </summary>
    protected override int ExpireMinutes { get { return 0; } }
}
