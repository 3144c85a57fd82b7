/// <summary>
/// Plain struct of per-level role values: hp, costs, addcoin and crital.
/// </summary>
public struct RoleUpdate
{
	public int id;
	public int level;
	public int hp;
	public int costgold;
	public int costjewel;
	public int addcoin;
	public int crital;
}
