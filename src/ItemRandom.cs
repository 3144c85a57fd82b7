/// <summary>
/// One fly item of an endless level ("id*percent*max"): a 0..99 roll below randnum brings it.
/// </summary>
public struct ItemRandom
{
	public int id;
	public int randnum;
	public int maxcount;
	public int nowcount;

	public bool isinRange(int r)
	{
		return r < randnum;
	}

	public bool isMax()
	{
		return nowcount >= maxcount;
	}
}
