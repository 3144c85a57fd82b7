/// <summary>
/// Enum of two values: ENERGY is 0 and the default, BOOM is 1.
/// </summary>
public enum FlyItemType
{
	ENERGY,
	BOOM
}
