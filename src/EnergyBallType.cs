/// <summary>
/// Enum of three values, RED, BLUE and YELLOW, numbered 0 to 2.
/// </summary>
public enum EnergyBallType
{
	RED,
	BLUE,
	YELLOW
}
