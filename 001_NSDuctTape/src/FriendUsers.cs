/// <summary>
/// Friend list; IsFriend scans every entry for a matching user_id.
/// </summary>
public class FriendUsers : ServerData
{
	public FriendUsers(bool download = true) : base(download) { }

	public bool IsFriend(int userId)
	{
		foreach (var user in Data) if ((int)user.Value["user_id"] == userId) return true;
		return false;
	}
}
