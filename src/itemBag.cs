/// <summary>
/// Plain struct pairing an item id with an int count.
/// </summary>
public struct itemBag
{
	public int id;
	public int count;
}
