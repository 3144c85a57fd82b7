/// <summary>
/// Class holding one ranking row: rank, score, accountID and nikName.
/// </summary>
public class RankSortGrid
{
	public int rank;
	public int score;
	public string accountID;
	public string nikName;
}
