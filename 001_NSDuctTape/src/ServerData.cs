/*
 * Base class for data fetched from the server, with a shared expiring cache and merged requests.
 * Objects of a type share one key, DataName. The constructor checks the cache and, if nothing
 * valid is stored, joins a pending request or starts a new one. The response is cached and given
 * to every object waiting on the same key. Because it is an IEnumerator whose MoveNext is true
 * until data exists, an object can be yielded in a Unity coroutine to wait for it. OnDataUpdate
 * maps server event names to the cache entries they clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class ServerData : IEnumerator
{
    /// <summary>
    /// A running counter, so each object gets its own serial number. It is used for per-object keys
    /// when ExpireMinutes is 0.
    /// </summary>
    private static long serialGenerator = 0;

    protected readonly static Dictionary<string, FetchCache> Cache = new Dictionary<string, FetchCache>();
    /// <summary>
    /// Objects waiting on each key. Only the first one sends the request.
    /// </summary>
    protected readonly static Dictionary<string, List<ServerData>> Downloads = new Dictionary<string, List<ServerData>>();

    protected object data;
    protected long serialNo;

    protected ServerData(bool download = true)
    {
        serialNo = serialGenerator++;
        if (download) StartDownload();
    }

    public virtual bool Complete { get { return !Data.IsNull(); } }

    public virtual FuzzyValue Data { get
        {
            // Prefers a cached copy, so an object made before a newer download sees the fresh
            // data. If the cache is cleared, it falls back to the data it last stored.
            if (Cache.ContainsKey(DataName))
            {
                data = Cache[DataName].Data;
            }
            return new FuzzyValue(data);
        }
    }

    public FuzzyValue this[int i] { get { return Data[i]; } }
    public FuzzyValue this[string key] { get { return Data[key]; } }

    // implements IEnumerator

    public bool MoveNext() { return !Complete; }
    public object Current { get { return null; } }
    public void Reset() { }

    // statics

    public virtual void RemoveCache()
    {
        Cache.Remove(DataName);
    }

    /// <summary>
    /// Removes every key starting with the type name and a slash, i.e. keyed or per-serial entries.
    /// A key that is exactly the type name is not matched.
    /// </summary>
    public virtual void RemoveCacheClass()
    {
        RemoveCachePrefix(GetType().ToString() + "/");
    }

    public static IEnumerator WaitForDownloads()
    {
        while (Downloads.Count > 0) yield return null;
    }

    public static void RemoveCacheAll()
    {
        Cache.Clear();
    }

    public static void OnDataUpdate(string name, object parameters)
    {
        // Objects are built with false only to get their DataName for removal, so no request is
        // sent.
        var parsed = new FuzzyValue(parameters);

        switch (name)
        {
        case "AnnounceCheck":
            new PlayerPackets(false).RemoveCache();
            break;
        case "PreferenceUpdate":
            new PlayerPreference(false).RemoveCache();
            break;
        case "DeckEdit":
            new PlayerDecks(false).RemoveCache();
            break;
        case "UnitEnhance":
        case "UnitEvolve":
        case "UnitBuild":
        case "UnitDiscard":
            new PlayerSolids(false).RemoveCache();
            break;
        case "LotteryDraw":
            new PlayerSolids(false).RemoveCache();
            new PlayerPackets(false).RemoveCache();
            break;
        case "CoinUse":
        case "QuestStart":
            new CoinReady(false).RemoveCache();
            new FriendUsers(false).RemoveCache();
            new SupportUsers(false).RemoveCache();
            break;
        case "MarchUpdate":
            // On a march update, the goal data is cleared only when "update" is "goal".
            if ((string)parsed["update"] == "goal")
            {
                new QuestGroups(false).RemoveCache();
                new PlayerSolids(false).RemoveCache();
                new AlbumPage().RemoveCacheClass();
                new PlayerPackets(false).RemoveCache();
            }
            break;
        case "PacketReceive":
            new PlayerPackets(false).RemoveCache();
            new PlayerSolids(false).RemoveCache();
            new AlbumPage().RemoveCacheClass();
            break;
        case "FriendEdit":
            switch((string)parsed["edit"])
            {
            case "request":
            case "cancel":
                new FriendRequests("approach", false).RemoveCache();
                break;
            case "accept":
            case "reject":
                new FriendRequests("receipt", false).RemoveCache();
                if ((string)parsed["edit"] == "accept") new FriendUsers(false).RemoveCache();
                break;
            case "remove":
                new FriendUsers(false).RemoveCache();
                break;
            }
            break;
        case "ProfileEdit":
            UserProfile.ResetProfileCache();
            break;
        case "MessageEdit":
            new MessageList(-1, false).RemoveCacheClass();
            break;
        case "MissionHonor":
            new PlayerPackets(false).RemoveCache();
            break;
        case "VoucherPunch":
        case "ReviewSubmit":
            new PlayerPackets(false).RemoveCache();
            break;
        case "LoginCheck":
            new PlayerPackets(false).RemoveCache();
            break;
        }

        // Whatever the event name, including unknown ones, player status, missions and trophies
        // are always cleared.
        new PlayerStatus(false).RemoveCache();
        new PlayerMissions(false).RemoveCache();
        new PlayerTrophies(false).RemoveCache();
    }

    // non-statics

    protected void StartDownload()
    {
        // A valid cache hit gives data at once, and no request is sent.
        data = CheckCache();
        if (data != null) return;

        RequireDownload();
    }

    protected virtual object CheckCache()
    {
        string key = DataName;
        if (Cache.ContainsKey(key))
        {
            // An expired entry is removed here, so the next request replaces it.
            if (DateTime.Now < Cache[key].ExpireAt)
            {
                return Cache[key].Data;
            }
            else
            {
                RemoveCache();
            }
        }
        return null;
    }

    protected virtual int ExpireMinutes { get { return 180; } }

    protected virtual void RequireDownload()
    {
        if (!Downloads.ContainsKey(DataName)) Downloads[DataName] = new List<ServerData>();
        Downloads[DataName].Add(this);

        // Later objects with the same key just wait in the list for the first object's response.
        if (Downloads[DataName].Count > 1) return;

        string apiName;
        Dictionary<string, object> apiPars;
        GetApiParams(out apiName, out apiPars);
        ApiConnector.getInstance().Get(apiName, apiPars, DownloadComplete);
    }

    protected virtual void DownloadComplete(ApiConnector.Response response)
    {
        // If the server sends no _cache_seconds, the cap from ExpireMinutes applies. For example,
        // 180 minutes gives 10800 seconds, and a server value of 60 gives 60.
        int cacheSeconds = int.MaxValue;
        var parsed = new FuzzyValue(response.data);
        if (!parsed["_cache_seconds"].IsNull()) cacheSeconds = (int)parsed["_cache_seconds"];
        foreach (string key in parsed.Keys) if (key.StartsWith("_")) parsed.DeleteKey("_cache_seconds");
        cacheSeconds = Math.Min(cacheSeconds, ExpireMinutes * 60);
        // Zero or negative seconds, as when ExpireMinutes is 0, skip caching entirely.
        if (cacheSeconds > 0) Cache[DataName] = new FetchCache(parsed.Value, cacheSeconds);

        // Every waiting object gets the same response, then the key is freed so the next miss
        // sends a new request.
        foreach (var source in Downloads[DataName]) source.DataArrival(response);
        Downloads.Remove(DataName);
    }

    protected virtual void DataArrival(ApiConnector.Response response)
    {
        data = response.data;
    }

    protected virtual string DataName
    { get {
        string autoSerial = string.Empty;
        // With ExpireMinutes 0 the key gets "/serial" added, e.g. "UserPing/7", so such objects
        // never share a cache entry or a pending request.
        if (ExpireMinutes == 0) autoSerial = "/" + serialNo;
        return GetType().ToString() + autoSerial;
    }}

    protected virtual void GetApiParams(out string apiName, out Dictionary<string, object> apiPars)
    {
        apiName = "DataFetch";
        apiPars = new Dictionary<string, object>() {{ "data", GetType().ToString() }};
    }

    protected static void RemoveCachePrefix(string prefix)
    {
        List<string> removeTargets = new List<string>();
        // Keys are collected first because removing from a Dictionary while enumerating it throws.
        foreach (string key in Cache.Keys) if (key.StartsWith(prefix)) removeTargets.Add(key);
        foreach (string key in removeTargets) Cache.Remove(key);
    }

    protected class FetchCache
    {
        public object Data;
        public DateTime ExpireAt;

        public FetchCache(object data, int cacheSeconds)
        {
            Data = data;
            // Expiry is absolute local time, set when the response is stored.
            ExpireAt = System.DateTime.Now.AddSeconds(cacheSeconds);
        }
    }
}
