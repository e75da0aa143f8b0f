/// <summary>
/// Counts missions in state 1 across the category groups. A null or empty category counts every
/// group; otherwise only the group whose key matches is counted.
/// </summary>
public class PlayerMissions : ServerData
{
	public PlayerMissions(bool download = true) : base(download) { }

	/// <summary>
	/// 達成済みで報酬未受取 (state 1) のミッション数。種別が空なら全種別 (daily, normal) を数える。
	/// </summary>
	public int GetAccomplishedCount(string category)
	{
		int count = 0;
		foreach (var group in Data)
		{
			if (!string.IsNullOrEmpty(category) && group.Key != category) continue;
			foreach (var mission in group.Value) if ((int)mission.Value["state"] == 1) count++;
		}
		return count;
	}
}
