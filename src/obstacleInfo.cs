/// <summary>
/// Plain struct of an obstacle's id, hp, point, sound and name.
/// </summary>
public struct obstacleInfo
{
	public int id;
	public int hp;
	public int point;
	public string sound;
	public string name;
}
