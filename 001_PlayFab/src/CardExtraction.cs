/*
 * Pairs a card rarity with how many cards of it a chest gives.
 */
using UnityEngine;

public class CardExtraction {
	public Rarity rarity;
	public int numOfCard;

	public CardExtraction() :
		this(Rarity.COMMON, 0)
	{
	}

	public CardExtraction(Rarity r, int n)
	{
		rarity = r;
		numOfCard = n;
	}
}
