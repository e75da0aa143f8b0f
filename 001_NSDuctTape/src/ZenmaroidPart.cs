/// <summary>
/// Body is explicitly 0, and Arm1 through Arm3 take 1 to 3 implicitly.
/// </summary>
public enum ZenmaroidPart
{
    Body = 0,
    Arm1,
    Arm2,
    Arm3,
}
