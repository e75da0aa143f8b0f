/// <summary>
/// Banner server data; the download flag passes unchanged to ServerData.
/// </summary>
public class AppBanners : ServerData
{
	public AppBanners(bool download = true) : base(download) { }
}
