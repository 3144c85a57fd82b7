/// <summary>
/// Plain record of one weapon row: prices, names and art, float crital, interval and bulletSpeed,
/// att and bulletcount ints, bullet and special settings with bulletspecialcd, animation and sound
/// names, a continuous flag, maxlevel and shootPosX.
/// </summary>
public struct weaponInfo
{
	public int id;
	public string name;
	public string image;
	public int cPrice;
	public int rPrice;
	public string note;
	public float crital;
	public float interval;
	public int att;
	public string bullet;
	public float bulletSpeed;
	public string bulletSpecial;
	public int bulletspecialcd;
	public string region;
	public string sound;
	public string anim;
	public string idle;
	public bool continuous;
	public int bulletcount;
	public int maxlevel;
	public string skeletondata;
	public string reloadanim;
	public float shootPosX;
	public string reloadsound;
	public string flyweapon;
}
