using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The hand of one side: up to GameManager.cardsNumber drawn cards. A unit card stays in the hand
/// after its unit is placed (it becomes the button of the unit's special) and leaves only when the
/// unit dies, so placed cards keep their slot. Shown cards are laid out by grid.
/// </summary>
public class SlotsManager : MonoBehaviour
{
	[HideInInspector]
	public SummonerScript summoner;

	// Cards in the hand, in the order they were drawn.
	public List<Card> cards = new List<Card>();

	// Layout of the shown cards; the opponent's hand may have none.
	public GridLayout grid;

	void Awake()
	{
		if (grid == null)
			grid = GetComponentInChildren<GridLayout>();
	}

	/// <summary>
	/// Every card in the hand, placed or not. The list is a copy.
	/// </summary>
	public List<Card> GetCarte()
	{
		Clean();
		return new List<Card>(cards);
	}

	/// <summary>
	/// The unit cards in the hand, placed or not.
	/// </summary>
	public List<CardPedina> GetCartePedina()
	{
		Clean();
		List<CardPedina> list = new List<CardPedina>();
		foreach (Card c in cards)
		{
			if (c is CardPedina)
				list.Add((CardPedina)c);
		}
		return list;
	}

	/// <summary>
	/// The magic cards in the hand. The list is a copy, so a caller may remove cards while it runs
	/// through it.
	/// </summary>
	public List<MagicCard> GetCarteMagic()
	{
		Clean();
		List<MagicCard> list = new List<MagicCard>();
		foreach (Card c in cards)
		{
			if (c is MagicCard)
				list.Add((MagicCard)c);
		}
		return list;
	}

	/// <summary>
	/// A random unit card that is still in the hand (its unit not placed yet) and that the summoner
	/// can pay for now; null when there is none, which is how the AI knows to stop placing.
	/// </summary>
	public CardPedina GetDroppableCard()
	{
		List<CardPedina> list = GetCartePedina().FindAll(IsDroppable);
		if (list.Count == 0)
			return null;
		return list[Random.Range(0, list.Count)];
	}

	/// <summary>
	/// The first droppable card in hand order, or null.
	/// </summary>
	public CardPedina GetFirstDroppableCard()
	{
		return GetCartePedina().Find(IsDroppable);
	}

	public bool HoCarteDraggabili()
	{
		return GetFirstDroppableCard() != null;
	}

	/// <summary>
	/// True when a placed unit of this hand can use its special now.
	/// </summary>
	public bool PossoUsareST()
	{
		foreach (CardPedina c in GetCartePedina())
		{
			if (c.pc != null && c.pc.IsSpecialActionAvailable())
				return true;
		}
		return false;
	}

	/// <summary>
	/// Takes a played magic card out of the hand and destroys it. No card is drawn here: the copy
	/// that plays the effect draws the replacement when it ends.
	/// </summary>
	public void RemoveMagicCard(MagicCard mc)
	{
		if (mc == null)
			return;

		FreeSlot(mc);
		Destroy(mc.gameObject);
	}

	/// <summary>
	/// Takes the card out of the hand and out of the layout; the object itself is left alone.
	/// </summary>
	public void FreeSlot(Card c)
	{
		if ((object)c == null)
			return;

		cards.Remove(c);
		if (c != null && grid != null && grid.GetItems().Contains(c.transform))
			grid.RemoveItem(c.transform);
	}

	/// <summary>
	/// Free slots left: for example 6 slots with 2 placed units and 1 card in hand leave 3.
	/// </summary>
	public int slotAvailable()
	{
		Clean();
		return Mathf.Max(0, GameManager.cardsNumber - cards.Count);
	}

	/// <summary>
	/// Drawn cards join the hand. They stay hidden until the deck activates them, and shown cards
	/// join the layout then (MatchDeckManager.ActivateCards_CR).
	/// </summary>
	public void AssignSlots(List<Transform> carte)
	{
		foreach (Transform t in carte)
		{
			if (t == null)
				continue;

			Card c = t.GetComponent<Card>();
			if (c == null || cards.Contains(c))
				continue;

			c.slotManager = this;
			if (c.summoner == null)
				c.summoner = summoner;
			cards.Add(c);
			t.SetParent(transform);
		}
	}

	/// <summary>
	/// Puts a shown card of this hand into the layout.
	/// </summary>
	public void ShowCard(Card c)
	{
		if (c == null || !c.onGUI || grid == null || !cards.Contains(c))
			return;

		if (!grid.AddItem(c.transform))
			grid.Sort();
	}

	/// <summary>
	/// At the end of the match the hand disappears.
	/// </summary>
	public void HideCards()
	{
		foreach (Card c in GetCarte())
		{
			c.GlowOff();
			c.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Refreshes the "can be dropped" glow of every card (mana or targets may have changed).
	/// </summary>
	public void DroppableCardsCheck()
	{
		foreach (Card c in GetCarte())
		{
			if (c.gameObject.activeInHierarchy)
				c.CanDropGlowCheck();
		}
	}

	/// <summary>
	/// Refreshes both glows of every card.
	/// </summary>
	public void CardCheck()
	{
		foreach (Card c in GetCarte())
		{
			if (c.gameObject.activeInHierarchy)
				c.Checks();
		}
	}

	/// <summary>
	/// The player's placement opens: the hand rises (when the layout has two heights) and the cards
	/// take their colours back.
	/// </summary>
	public void ColoraCarte()
	{
		MoveGrid(true);
		CardCheck();
	}

	/// <summary>
	/// The player's placement is over: the hand sinks and every card turns grey with no glow.
	/// </summary>
	public void OscuraCarte()
	{
		MoveGrid(false);
		foreach (Card c in GetCarte())
		{
			if (!c.onGUI || c.cardGUI == null)
				continue;
			c.GlowOff();
			c.cardGUI.BlackAndWhite();
		}
	}

	void MoveGrid(bool up)
	{
		if (grid == null || grid.gridPosition == grid.gridLowPosition)
			return;

		grid.transform.DOKill();
		grid.transform.DOLocalMoveY(up ? grid.gridPosition : grid.gridLowPosition, 0.3f);
	}

	bool IsDroppable(CardPedina c)
	{
		if (c.onBoard || c.info == null)
			return false;

		SummonerScript ss = c.summoner != null ? c.summoner : summoner;
		return ss != null && c.info.manaCost <= ss.GetMana();
	}

	// Destroyed cards leave the hand.
	void Clean()
	{
		cards.RemoveAll(c => c == null);
	}
}
