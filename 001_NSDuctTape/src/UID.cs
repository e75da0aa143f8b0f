/// <summary>
/// 端末のユーザ識別子。ApiConnector が送る uid と同じもの。
/// </summary>
public class UID
{
	private static UID instance;

	public static UID getInstance()
	{
		if (instance == null) instance = new UID();
		return instance;
	}

	public override string ToString()
	{
		return ApiConnector.getInstance().uid;
	}
}
