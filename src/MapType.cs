/// <summary>
/// Enum of four values, GRASS (0, the default) through UP (3).
/// </summary>
public enum MapType
{
	GRASS,
	BOSS,
	DOWN,
	UP
}
