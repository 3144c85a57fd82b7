/// <summary>
/// Enum of two values: Energy is 0 and the default, Monster is 1.
/// </summary>
public enum Tag
{
	Energy,
	Monster
}
