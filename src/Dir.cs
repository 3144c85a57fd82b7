/// <summary>
/// Enum of three directions; NONE is 0, so an unset Dir is NONE.
/// </summary>
public enum Dir
{
	NONE,
	LEFT,
	RIGHT
}
