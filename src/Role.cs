/// <summary>
/// Plain record of one role row: id, two prices, name, hp, texts, maxLevel, skillid, and shooting
/// values such as att, bulletcount, bulletspeed, float interval and crital.
/// </summary>
public struct Role
{
	public int id;
	public int cPrice;
	public int rPrice;
	public string name;
	public int hp;
	public string flyweapon;
	public string image;
	public string note;
	public string note2;
	public int maxLevel;
	public string skillid;
	public int att;
	public int bulletcount;
	public string bulletspecial;
	public string bullet;
	public int bulletspeed;
	public float interval;
	public int crital;
	public string reloadAnim;
	public string shootSound;
}
