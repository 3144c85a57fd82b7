/// <summary>
/// Enum of seven states numbered 0 to 6; IDLE is the default.
/// </summary>
public enum RoleState
{
	IDLE,
	AIRINTO,
	ATTACK,
	ATTACKREADY,
	DEAD,
	GOD,
	STUN
}
