/// <summary>
/// Plain struct of a reward's id, item string, int rewardweapon, and icon and item names.
/// </summary>
public struct dailyReward
{
	public int id;
	public string rewarditem;
	public int rewardweapon;
	public string iconname;
	public string itemname;
}
