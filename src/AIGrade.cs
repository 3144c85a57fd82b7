/// <summary>
/// Plain struct of five public int fields: id, avoidRate, delayShoot and two delay times.
/// </summary>
public struct AIGrade
{
	public int id;
	public int avoidRate;
	public int delayShoot;
	public int delayTimeRight;
	public int delayTimeLeft;
}
