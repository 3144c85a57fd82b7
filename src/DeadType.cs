/// <summary>
/// Enum of four values numbered 0 to 3; BLACKHOLE is the default.
/// </summary>
public enum DeadType
{
	BLACKHOLE,
	EXPLOSE,
	FALLDEAD,
	GOINSIDE
}
