/// <summary>
/// Plain struct pairing an iconname string with an int count.
/// </summary>
public struct IconCount
{
	public string iconname;
	public int count;
}
