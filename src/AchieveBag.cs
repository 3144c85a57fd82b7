/// <summary>
/// Plain struct pairing an int id with a time string.
/// </summary>
public struct AchieveBag
{
	public int id;
	public string time;
}
