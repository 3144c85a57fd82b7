/// <summary>
/// Plain struct pairing a role id with its level.
/// </summary>
public struct roleBag
{
	public int id;
	public int level;
}
