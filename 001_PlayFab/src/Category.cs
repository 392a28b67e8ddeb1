// A unit's class. Values start at 1 (DeckArmateViewController indexes its sprites with category - 1).
public enum Category
{
	ATTACK = 1,
	DEFENCE = 2,
	RANGE = 3,
	MAGIC = 4
}
