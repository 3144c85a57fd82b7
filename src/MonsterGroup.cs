/// <summary>
/// Plain record of id, monstertotal and monsterlevel ints plus order, time, position and assignment
/// strings.
/// </summary>
public struct MonsterGroup
{
	public int id;
	public int monstertotal;
	public string monsterorder;
	public int monsterlevel;
	public string inittime;
	public string pos;
	public string type;
	public string balloonorder;
	public string balloonassign;
}
