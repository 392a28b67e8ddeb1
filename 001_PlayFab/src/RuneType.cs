// A rune's tier: the index drawn from a chest's rune extraction table (ChestUtility), from 0. No code
// names a value.
public enum RuneType
{
}
