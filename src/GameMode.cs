public enum GameMode
{
	// The story mode, the one a fresh start is in; the code also names it DEFAULT and ADVENTURE.
	NORMAL,
	DEFAULT = NORMAL,
	ADVENTURE = NORMAL,
	AIFLGHT,
	DEMO,
	INFINITE,
	INFINITE2P,
	LOCALFLGHT,
	TRY
}
