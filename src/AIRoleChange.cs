/// <summary>
/// Plain struct of int fields: id, airank, scnene and five role odds.
/// </summary>
public struct AIRoleChange
{
	public int id;
	public int airank;
	public int scnene;
	public int roleOneOdd;
	public int roleTwoOdd;
	public int roleThreeOdd;
	public int roleFourOdd;
	public int roleFiveOdd;
}
