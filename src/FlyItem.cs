/// <summary>
/// Plain struct of id, names, int energy, float speed and a pos string.
/// </summary>
public struct FlyItem
{
	public int id;
	public string name;
	public string chinesename;
	public int energy;
	public float speed;
	public string pos;
}
