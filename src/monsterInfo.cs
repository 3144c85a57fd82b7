/// <summary>
/// Plain record of one monster row: id, names, image, hp, att, float speeds, pointValue, sound and
/// balloon names, a jump flag and balloonscale.
/// </summary>
public struct monsterInfo
{
	public int monsterID;
	public string monsterName;
	public string image;
	public int hp;
	public int att;
	public float speed;
	public float balloonSpeed;
	public int pointValue;
	public string bullet;
	public string hitsound;
	public string balloon;
	public string chineseName;
	public bool jump;
	public float balloonscale;
}
