/// <summary>
/// Plain record of id, name, note, image and two int prices, cPrice and rPrice.
/// </summary>
public struct ItemInfo
{
	public int id;
	public string name;
	public string note;
	public string image;
	public int cPrice;
	public int rPrice;
}
