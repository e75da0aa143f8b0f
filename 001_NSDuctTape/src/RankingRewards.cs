/*
 * Requests the rewards of one genre's ranking through the DataFetch API, with data set to
 * RankingRewards and the genre key.
 */
using System.Collections.Generic;

public class RankingRewards : OneParamData<string>
{
	public RankingRewards(string genre, bool download = true) : base(genre, download) { }

	protected override void GetApiParams(out string apiName, out Dictionary<string, object> apiPars)
	{
		apiName = "DataFetch";
		apiPars = new Dictionary<string, object>() {{ "data", "RankingRewards" }, { "genre", key }};
	}
}
