/// <summary>
/// 部位番号。アーム 0～2 の次の NUM（3）はボディ（アーム以外）を表す。
/// </summary>
public enum Q_ZENMAROID_JOB
{
	NUM		= 3,
}
