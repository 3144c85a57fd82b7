/// <summary>
/// Plain struct pairing a weapon id with its level.
/// </summary>
public struct weaponBag
{
	public int id;
	public int level;
}
