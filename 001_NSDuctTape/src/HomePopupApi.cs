/// <summary>
/// ServerData subclass with no members beyond passing download through.
/// </summary>
public class HomePopupApi : ServerData
{
	public HomePopupApi(bool download = true) : base(download) { }
}
