/// <summary>
/// ストアの購入処理への合図。前回の購入のレシートが残っている時、ショップが立てる。
/// </summary>
public static class StoresHandler
{
	public static bool power_on_flag = false;
}
