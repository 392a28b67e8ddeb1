// The symbol shown on a card for its special; its int indexes CardUtil.specials. No code names a value.
public enum SpecialSymbol
{
}
