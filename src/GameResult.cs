/// <summary>
/// Enum of three results; NONE is 0, so an unset value is NONE.
/// </summary>
public enum GameResult
{
	NONE,
	LOSE,
	WIN
}
