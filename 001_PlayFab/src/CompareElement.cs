/// <summary>
/// The wheel of elements: FUOCO, GHIACCIO, FULMINE, LUCE, VUOTO, TERRA in a ring, each strong against
/// the next one (TERRA against FUOCO) and weak against the one before. Compare gives +1 for the
/// attacker's advantage, -1 for its disadvantage and 0 otherwise (NONE is neutral to all).
/// </summary>
public static class CompareElement
{
	const int Count = 6;

	public static int Compare(Element attacker, Element defender)
	{
		if (attacker == Element.NONE || defender == Element.NONE)
			return 0;
		int a = (int)attacker - 1, d = (int)defender - 1;
		if ((a + 1) % Count == d)
			return 1;
		if ((d + 1) % Count == a)
			return -1;
		return 0;
	}

	// The colour family of an attack's effect for the unit's element.
	public static AttackEffect.ATTACK_ELEMENT Convert(Element element)
	{
		switch (element)
		{
			case Element.FUOCO: return AttackEffect.ATTACK_ELEMENT.FIRE;
			case Element.GHIACCIO: return AttackEffect.ATTACK_ELEMENT.ICE;
			case Element.FULMINE: return AttackEffect.ATTACK_ELEMENT.LIGHTNING;
			case Element.LUCE: return AttackEffect.ATTACK_ELEMENT.LIGHT;
			case Element.VUOTO: return AttackEffect.ATTACK_ELEMENT.VOID;
			default: return AttackEffect.ATTACK_ELEMENT.ROCK;
		}
	}
}
