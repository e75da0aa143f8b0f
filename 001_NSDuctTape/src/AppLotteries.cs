/// <summary>
/// ServerData subclass with no members beyond passing download through.
/// </summary>
public class AppLotteries : ServerData
{
	public AppLotteries(bool download = true) : base(download) { }
}
