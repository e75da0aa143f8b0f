/// <summary>
/// BGM の一覧. 名前がそのままファイル名になる (ManagerSound.GetPath).
/// </summary>
public static class DataBGM
{
	public enum content
	{
		OFF,
		b01_menu,
		b02_battle,
		b03_boss,
		b09_op_ed,
		b10_mechanicalGirl,
	}
}
