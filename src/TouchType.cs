/// <summary>
/// Enum of two values: DRAG is 0 and the default, ROCKER is 1.
/// </summary>
public enum TouchType
{
	DRAG,
	ROCKER
}
