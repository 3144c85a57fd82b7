/// <summary>
/// Enum of three values, ALL, BALLOON and MONSTER, numbered 0 to 2.
/// </summary>
public enum AppointTarget
{
	ALL,
	BALLOON,
	MONSTER
}
