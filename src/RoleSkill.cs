/// <summary>
/// Plain record of a skill: id, names, image, power and buff time with their update strings, and an
/// int cd.
/// </summary>
public struct RoleSkill
{
	public int id;
	public string skillname;
	public string image;
	public bool followlevel;
	public float skillpower;
	public string skillpowerupdate;
	public float bufftime;
	public string bufftimeupdate;
	public string chinesename;
	public int cd;
}
