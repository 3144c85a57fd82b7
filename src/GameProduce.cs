public enum GameProduce
{
	NONE,
	GAMING,
	NULL,
	OPENLIGHT,
	OVER,
	WAITTOSTART
}
