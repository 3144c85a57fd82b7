/// <summary>
/// Plain struct of a level id with its score and stars.
/// </summary>
public struct leveldata
{
	public int id;
	public int score;
	public int stars;
}
