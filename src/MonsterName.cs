public enum MonsterName
{
	monster_crocodile02,
	monster_fish01
}
