/// <summary>
/// ServerData subclass with no members beyond passing download through.
/// </summary>
public class AppDefines : ServerData
{
	public AppDefines(bool download = true) : base(download) { }
}
