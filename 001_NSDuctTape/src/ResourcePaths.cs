/// <summary>
/// サーバが決める画面用の画像パス。キー (rewards_button, prize_list, ranking_prizes, lucky_prizes など) で引く。
/// </summary>
public class ResourcePaths : ServerData
{
	public ResourcePaths(bool download = true) : base(download) { }
}
