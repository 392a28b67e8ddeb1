// A chest's kind. NONE (the default) means no chest; EMPTY, which ChestUtility returns when every slot
// is full, is the same value, so the callers that test NONE read it as no chest.
public enum ChestType
{
	NONE = 0,
	EMPTY = NONE,
	FREE,
	WOODEN,
	TRAINING,
	LEGGENDARY,
	EXTRAORDINARY,
	RARE_CHEST,
	ARENA_CHEST_STANDARD,
	ARENA_CHEST_PLUS,
	ARENA_CHEST_PLUS_PLUS,
	ARENA_CHEST_PLUS_PLUS_PLUS,
	ARENA_CHEST_OBLD,
	Common
}
