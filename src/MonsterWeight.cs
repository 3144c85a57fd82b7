/// <summary>
/// One entry of a weighted monster roll ("name*weight*max"): the roll r hits it when x1 &lt;= r &lt; x2.
/// </summary>
public struct MonsterWeight
{
	public string monstername;
	public int x1;
	public int x2;
	public int maxCount;
	public int nowCount;

	public bool isinRange(int r)
	{
		return r >= x1 && r < x2;
	}

	public bool isMax()
	{
		return nowCount >= maxCount;
	}
}
