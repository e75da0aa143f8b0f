/// <summary>
/// Server data whose RemoveCache also calls RemoveCachePrefix with "QuestChallenges/" after the
/// base removal.
/// </summary>
public class QuestGroups : ServerData
{
	public QuestGroups(bool download = true) : base(download) { }

	/// <summary>
	/// グループ一覧と、グループごとのクエスト一覧 (QuestChallenges) のキャッシュを全て捨てる。
	/// </summary>
	public override void RemoveCache()
	{
		base.RemoveCache();
		RemoveCachePrefix("QuestChallenges/");
	}
}
