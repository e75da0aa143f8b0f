/// <summary>
/// ServerData subclass with no members beyond passing download through.
/// </summary>
public class CoinReady : ServerData
{
	public CoinReady(bool download = true) : base(download) { }
}
