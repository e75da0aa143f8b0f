/*
 * Fetches one user's profile through the UserProfile API with the given id, cached for at most 5
 * minutes.
 */
using System.Collections.Generic;

public class UserProfile : OneParamData<int>
{
    public UserProfile(int userId = 0, bool syncNow = true) : base(userId, syncNow) { }

    /// <summary>
    /// Removes every cache entry whose key starts with "UserProfile/". ProfileEdit events call this
    /// through ServerData.OnDataUpdate.
    /// </summary>
    public static void ResetProfileCache()
    {
        RemoveCachePrefix("UserProfile/");
    }

    protected override void GetApiParams(out string apiName, out Dictionary<string, object> apiPars)
    {
        apiName = "UserProfile";
        apiPars = new Dictionary<string, object>() {{ "id", key }};
    }
 
    protected override int ExpireMinutes { get { return 5; } }
}
