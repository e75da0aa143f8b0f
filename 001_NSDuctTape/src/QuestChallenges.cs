/*
 * Requests the quest list of one group through the "DataFetch" API, sending the fixed data name
 * "QuestChallenges" together with the inherited key as "group".
 */
using System.Collections.Generic;

/// <summary>
/// グループ内のクエスト一覧。キーはグループコード ("story:1" など)。
/// </summary>
public class QuestChallenges : OneParamData<string>
{
	public QuestChallenges(string group, bool download = true) : base(group, download) { }

	protected override void GetApiParams(out string apiName, out Dictionary<string, object> apiPars)
	{
		apiName = "DataFetch";
		apiPars = new Dictionary<string, object>() {{ "data", "QuestChallenges" }, { "group", key }};
	}
}
