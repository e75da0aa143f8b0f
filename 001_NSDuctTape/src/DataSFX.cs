/// <summary>
/// 効果音の一覧. 名前がそのままファイル名になる (ManagerSound.GetPath).
/// </summary>
public static class DataSFX
{
	public enum content
	{
		/// <summary>
		/// NONE is 0, which is the default value of any content field. OFF is 1, and the named
		/// sounds start at 2 with j02_clear.
		/// </summary>
		NONE,
		OFF,
		j02_clear,
		j03_congrats,
		s01_btn,
		s02_goToQuest,
		s03_coin,
		s04_consolidation,
		s05_gachaShutter,
		s06_gachaWhiteOut,
		s07_bossSiren,
		s08_hover,
		s09_jumpStart,
		s10_jumpEnd,
		s11_explosionShort,
		s13_flash,
		s14_airAssaultUp,
		s15_airAssaultDown,
		s17_cutin,
		s19_repair,
		s28_thunder,
		s29_reload,
		s30_statusUp,
		s31_statusDown,
		s32_stamp,
		s33_getPrice,
		s34_congrats,
		s35_gachaReady,
		s36_gachaResult,
		s37_glassBreakStart,
		s38_glassBreakEnd,
		s39_gaugeUp,
		s40_cardLevelUp,
	}
}
