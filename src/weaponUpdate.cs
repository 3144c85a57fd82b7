/// <summary>
/// Plain struct of per-level weapon values: att, float crital and interval, costs and bulletcount.
/// </summary>
public struct weaponUpdate
{
	public int id;
	public int level;
	public int att;
	public float crital;
	public float interval;
	public int costgold;
	public int costjewel;
	public int bulletcount;
}
