/// <summary>
/// Server data of searched users, taking only the download flag and a zero-minute expiry.
/// </summary>
public class SearchedUsers : ServerData
{
	public SearchedUsers(bool download = true) : base(download) { }

	// 毎回違う顔ぶれを引くので保存しない
	protected override int ExpireMinutes { get { return 0; } }
}
