/// <summary>
/// Plain struct of monster and skill names with float att and cd.
/// </summary>
public struct MonsterSkill
{
	public string monstername;
	public string skillname;
	public float att;
	public float cd;
}
