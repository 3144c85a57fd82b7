/// <summary>
/// Plain struct of a name, a targetID string and an int count.
/// </summary>
public struct Achieveprogress
{
	public string name;
	public string targetID;
	public int count;
}
