/// <summary>
/// Enum of three values, BULLET, DROPROCK and ROPE, numbered 0 to 2.
/// </summary>
public enum BrotherType
{
	BULLET,
	DROPROCK,
	ROPE
}
