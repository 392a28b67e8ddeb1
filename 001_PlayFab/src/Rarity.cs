// A card's rarity: its int is the number of stars (1..5), and a chest's extraction index i is rarity i + 1.
public enum Rarity
{
	COMMON = 1,
	RARE = 2,
	EXTRAORDINARY = 3,
	ABERRANT = 4,
	ASGARD_LEGEND = 5
}
