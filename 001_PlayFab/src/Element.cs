// A card's element. NONE is 0 and the six elements are 1..6: the AI rolls Range(1, 7) and counts them in
// arrays of 7; the arrays in CardUtil are indexed by this value.
public enum Element
{
	NONE = 0,
	FUOCO = 1,
	GHIACCIO = 2,
	FULMINE = 3,
	LUCE = 4,
	VUOTO = 5,
	TERRA = 6
}
