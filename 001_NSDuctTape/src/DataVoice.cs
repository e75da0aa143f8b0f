/// <summary>
/// ボイスの一覧. 名前がそのままファイル名になる (ManagerSound.GetPath).
/// </summary>
public static class DataVoice
{
	public enum content
	{
		v01_titleCall,
		v02_lankUp,
		v11_moneyReaction,
		v12_resultExcellenct,
		v15_meetBoss,
		v16_startBoss,
		v17_hpLost,
	}
}
