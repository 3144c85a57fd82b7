/// <summary>
/// Plain struct of an int point with name and picture strings.
/// </summary>
public struct PVPLevel
{
	public int point;
	public string name;
	public string picture;
}
