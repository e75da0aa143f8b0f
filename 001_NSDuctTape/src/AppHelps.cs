/// <summary>
/// ServerData subclass with no members beyond passing download through.
/// </summary>
public class AppHelps : ServerData
{
	public AppHelps(bool download = true) : base(download) { }
}
