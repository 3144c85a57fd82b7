public enum BalloonFunction
{
	// A plain balloon (Balloon.cs: the else branches) has none of the special functions.
	NORMAL,
	BIGBOMB,
	BOMB,
	COMPLEX,
	FIRE,
	ROCK
}
