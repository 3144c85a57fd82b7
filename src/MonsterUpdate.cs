/// <summary>
/// Plain record of per-level monster values: hp, att, def, speeds and energy.
/// </summary>
public struct MonsterUpdate
{
	public int id;
	public int level;
	public int hp;
	public int att;
	public int def;
	public string name;
	public float speed;
	public float balloonSpeed;
	public int energy;
}
