/*
 * Asks the server for the result of feeding units to a unit (e.g. enhance or discard). The result
 * is never cached and never shared.
 */
using System.Collections.Generic;

public class UnitCarding : ServerData
{
    private string mode;
    private int eaterId;
    private string feeds;

    public UnitCarding(string mode, int eaterId, int[] feeds) : base(false)
    {
        this.mode = mode;
        this.eaterId = eaterId;
        // Feed ids are joined with commas, e.g. {3,7} gives "3,7".
        this.feeds = string.Join(",", new FuzzyValue(feeds).ToArray<string>());
        // Enhance or discard with no feeds gets a local zero result of exp and cost 0, and no
        // request is sent.
        if ((mode == "enhance" || mode == "discard") && this.feeds.Length == 0)
        {
            data = new Dictionary<string, int>() {{ "exp", 0 }, { "cost", 0 }};
        }
        else
        {
            StartDownload();
        }
    }

    /// <summary>
    /// 0 gives each object its own serial key, so every call goes to the server.
    /// </summary>
    protected override int ExpireMinutes { get { return 0; } }

    protected override void GetApiParams(out string apiName, out Dictionary<string, object> apiPars)
    {
        apiName = "UnitCarding";
        apiPars = new Dictionary<string, object>() {{ "mode", mode }, { "eater", eaterId }, { "feeds", feeds }};
    }
}
