public enum BalloonName
{
	Balloon_blue,
	Balloon_bomb01,
	Balloon_cat01,
	Balloon_purple,
	Balloon_red,
	Balloon_water01
}
