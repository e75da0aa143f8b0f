/*
 * Fetches ranking rows for one genre and range through the DataFetch API, sending data RankingInfo
 * plus both keys, and gives its base an expiry of five minutes.
 */
using System.Collections.Generic;

/// <summary>
/// ランキング。範囲は "self" (自分の周辺) か "top" (上位)。
/// </summary>
public class RankingInfo : TwoParamData<string, string>
{
	public RankingInfo(string genre, string range, bool download = true) : base(genre, range, download) { }

	protected override void GetApiParams(out string apiName, out Dictionary<string, object> apiPars)
	{
		apiName = "DataFetch";
		apiPars = new Dictionary<string, object>() {{ "data", "RankingInfo" }, { "genre", key1 }, { "range", key2 }};
	}

	protected override int ExpireMinutes { get { return 5; } }
}
