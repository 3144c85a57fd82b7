/// <summary>
/// Plain struct of an id and five int odds fields, oneOdd through fiveOdd.
/// </summary>
public struct AIRankOdds
{
	public int id;
	public int oneOdd;
	public int twoOdd;
	public int threeOdd;
	public int fourOdd;
	public int fiveOdd;
}
