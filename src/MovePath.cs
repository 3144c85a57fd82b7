/// <summary>
/// Enum of eleven values numbered 0 to 10; Move is the default.
/// </summary>
public enum MovePath
{
	Move,
	Move1,
	Move2,
	Move3,
	ARRIVE,
	FALL,
	JUMP,
	JUMPWATER,
	STOP,
	STOP2,
	STOP3
}
