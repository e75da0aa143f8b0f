public class PlayerSociality : ServerData
{
	public PlayerSociality(bool download = true) : base(download) { }
}
