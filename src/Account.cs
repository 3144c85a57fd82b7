/// <summary>
/// Mutable value record of one account: int balances, counts, vip and version, plus string fields
/// for times, dailymission, nickname and spriteName; copying it copies every field.
/// </summary>
public struct Account
{
	public int coin;
	public int rmb;
	public int weapon;
	public int role;
	public string logintime;
	public string dailymission;
	public int dailyreward;
	public int vip;
	public string takerewardtime;
	public int heart;
	public string lastheartusetime;
	public int infinitecount;
	public int infinitecount2p;
	public int pvpnetcount;
	public int accountversion;
	public string nickname;
	public string spriteName;
}
