public class QuestGroups : ServerData
{
	public QuestGroups(bool download = true) : base(download) { }
}
