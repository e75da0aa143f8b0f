/// <summary>
/// ServerData subclass that passes its syncNow flag to the base.
/// </summary>
public class PlayerPackets : ServerData
{
	public PlayerPackets(bool syncNow = true) : base(syncNow) { }
}
