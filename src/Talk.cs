/// <summary>
/// Plain struct of one dialog line: id, text, image, action and monsterID.
/// </summary>
public struct Talk
{
	public int id;
	public string dialog;
	public string image;
	public string action;
	public int monsterID;
}
