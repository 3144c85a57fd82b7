/// <summary>
/// Plain struct pairing an int id with an int score.
/// </summary>
public struct challengedata
{
	public int id;
	public int score;
}
