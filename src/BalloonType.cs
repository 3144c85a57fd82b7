/// <summary>
/// Enum of two values: NORMAL is 0 and the default, FALL is 1.
/// </summary>
public enum BalloonType
{
	NORMAL,
	FALL
}
