/// <summary>
/// Plain record of one achievement row: ids, texts, image, targetcount, and reward id and count.
/// </summary>
public struct Achievement
{
	public int id;
	public int typeid;
	public string name;
	public string targetid;
	public string note1;
	public string note2;
	public string image;
	public int targetcount;
	public string title;
	public int rewardid;
	public int rewardcount;
}
