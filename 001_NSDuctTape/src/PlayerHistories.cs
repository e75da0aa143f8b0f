/// <summary>
/// ServerData subclass with no members beyond passing download through.
/// </summary>
public class PlayerHistories : ServerData
{
	public PlayerHistories(bool download = true) : base(download) { }
}
