/// <summary>
/// Plain struct of two strings, first and last.
/// </summary>
public struct RandomName
{
	public string first;
	public string last;
}
