/// <summary>
/// Enum of nine sound names, numbered 0 to 8 in order.
/// </summary>
public enum SoundsEnum
{
	ballon_fly,
	combo1,
	fall1,
	hit1,
	land131,
	lose,
	monkey_getweapon01,
	propblood,
	towerselect
}
