/// <summary>
/// ServerData subclass that passes its syncNow flag to the base.
/// </summary>
public class PlayerPreference : ServerData
{
	public PlayerPreference(bool syncNow = true) : base(syncNow) { }
}
