/// <summary>
/// マスターデータの値.
/// </summary>
public static class DataMaster
{
	public static class ZENMAROID_QUEST_PRIZE
	{
		// Q_PRIZE.CLASS と同じ値 (QuestMenu が数値で比べる)
		public enum _CLASS
		{
			coin = (int)Q_PRIZE.CLASS.gold,
		}
	}
}
