/// <summary>
/// Enum of four walls: UP 0, DOWN 1, LEFT 2, RIGHT 3.
/// </summary>
public enum WallType
{
	UP,
	DOWN,
	LEFT,
	RIGHT
}
