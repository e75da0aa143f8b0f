/*
 * Fetches friend requests for one direction. OneParamData puts the direction into DataName, so
 * each direction is cached under its own name.
 */
using System.Collections.Generic;

/// <summary>
/// フレンド申請。キー "approach" は自分が出した申請、"receipt" は受け取った申請。
/// </summary>
public class FriendRequests : OneParamData<string>
{
	public FriendRequests(string direction, bool download = true) : base(direction, download) { }

	protected override void GetApiParams(out string apiName, out Dictionary<string, object> apiPars)
	{
		apiName = "DataFetch";
		apiPars = new Dictionary<string, object>() {{ "data", "FriendRequests" }, { "direction", key }};
	}
}
