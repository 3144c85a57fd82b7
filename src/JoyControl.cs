/// <summary>
/// Enum of four values; NONE is 0 and the default.
/// </summary>
public enum JoyControl
{
	NONE,
	JoyStick,
	P1,
	P2
}
