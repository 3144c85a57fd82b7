/// <summary>
/// Plain record of nicknames, ranks and scores kept side by side for pvp, single and double.
/// </summary>
public struct PlayersRank
{
	public int id;
	public string pvpnickname;
	public string singlenickname;
	public string doublenickname;
	public int pvprank;
	public int singlerank;
	public int doublerank;
	public int pvpscore;
	public int singlescore;
	public int doublescore;
}
