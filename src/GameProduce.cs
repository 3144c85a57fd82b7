public enum GameProduce
{
	NONE,
	GAMING,
	OPENLIGHT,
	OVER,
	WAITTOSTART,
	// The round's state before it starts, as the boss spawn (GameControl.BossModeUpdate) reads it.
	NULL = WAITTOSTART
}
