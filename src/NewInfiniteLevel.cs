/// <summary>
/// Plain record of one level row: id, monstertotal and scene ints, and strings for orders, random
/// items and times, group and monsterenergy.
/// </summary>
public struct NewInfiniteLevel
{
	public int id;
	public int monstertotal;
	public string monsterorder;
	public string firstsecond;
	public string balloonorder;
	public string itemrandom;
	public string itemrandomtime;
	public string grouprandomtime;
	public string group;
	public int scene;
	public string monsterenergy;
}
