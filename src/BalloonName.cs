/// <summary>
/// Enum of eight balloon names, numbered 0 to 7 in declaration order.
/// </summary>
public enum BalloonName
{
	Balloon_red,
	Balloon_blue,
	Balloon_purple,
	Balloon_water01,
	Balloon_bomb01,
	Balloon_bomb02,
	Balloon_fire01,
	Balloon_cat01
}
