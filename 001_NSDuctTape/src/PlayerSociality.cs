/// <summary>
/// ServerData subclass whose ExpireMinutes is overridden to 0.
/// </summary>
public class PlayerSociality : ServerData
{
	public PlayerSociality(bool download = true) : base(download) { }

	// 連携は外部ブラウザでも変わり、解除後も再取得して表示するので、キャッシュしない
	protected override int ExpireMinutes { get { return 0; } }
}
