/// <summary>
/// ServerData subclass with no members beyond passing download through.
/// </summary>
public class PlayerTrophies : ServerData
{
	public PlayerTrophies(bool download = true) : base(download) { }
}
