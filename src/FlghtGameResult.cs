/// <summary>
/// Enum of four results; NONE is 0, the value of an unset field.
/// </summary>
public enum FlghtGameResult
{
	NONE,
	DRAW,
	P1WIN,
	P2WIN
}
