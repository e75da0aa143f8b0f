/// <summary>
/// ServerData subclass with no members beyond passing download through.
/// </summary>
public class PlayerSolids : ServerData
{
	public PlayerSolids(bool download = true) : base(download) { }
}
