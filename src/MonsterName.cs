/// <summary>
/// Enum of ten monster and boss names, numbered 0 to 9 in order.
/// </summary>
public enum MonsterName
{
	monster_wolf01,
	monster_wolf02,
	monster_wolf03,
	monster_bear01,
	monster_crocodile02,
	monster_fish01,
	boss_fish01,
	boss_cat01,
	boss_joker01,
	boss_dragon01
}
