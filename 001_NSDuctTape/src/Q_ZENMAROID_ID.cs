/// <summary>
/// スキル所有者の番号。leader は並び 0 のゼンマロイド、supporter はゼンマロイド 6 体（0～5）の次の 6。
/// </summary>
public enum Q_ZENMAROID_ID
{
	leader		= 0,
	supporter	= 6,
}
