/// <summary>
/// パーティクル FX の一覧 (ManagerFX のキー). 名前がそのまま Resources の FX/FX_名前 になる.
/// まだどの FX も名前で呼ばれていない.
/// </summary>
public static class DataFX
{
	public enum content
	{
	}
}
