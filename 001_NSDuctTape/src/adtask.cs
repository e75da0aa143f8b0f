/// <summary>
/// Twelve task steps numbered 0 to 11, with nop at 0 as the default value.
/// </summary>
public enum adtask
{
	nop,
	init,
	noah_connect,
	noah_connect_wait,
	noah_commit,
	noah_commit_wait,
	set_guid,
	banner_ready,
	banner_on,
	banner_wait,
	banner_off,
	banner_stop
}
