using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// The deck of one side for a match: a pile of hidden cards (carte) that are drawn at random into
/// the hand (slotManager). The pile holds a card for every unit of the side's army plus the magic
/// cards that the army's elements earn (bonusLevel thresholds).
/// </summary>
public class MatchDeckManager : MonoBehaviour
{
	// Same-element units needed for 1..6 magic cards of that element: every two units of one
	// element earn one card, so 7 fire units give 3 fire cards.
	public static int bonusLevel1 = 2;
	public static int bonusLevel2 = 4;
	public static int bonusLevel3 = 6;
	public static int bonusLevel4 = 8;
	public static int bonusLevel5 = 10;
	public static int bonusLevel6 = 12;

	public Side side;
	public SlotsManager slotManager;
	// Prefabs of a unit card and of a magic card.
	public GameObject card;
	public GameObject magicCard;
	// Wave counter of the horde quests; shown only in those matches.
	public TextMeshProUGUI ondateRimanenti;

	// Cards drawn at the first draw of the match and at every later turn (capped by free slots).
	public int cartePrimaPescata = 4;
	public int cartePerTurno = 2;

	// The pile: hidden cards not drawn yet.
	[HideInInspector]
	public List<GameObject> carte = new List<GameObject>();

	/// <summary>
	/// Cards the side can still play: the pile plus the cards in hand whose unit is not on the
	/// board. The opponent sees this number online.
	/// </summary>
	public int countCarte
	{
		get
		{
			int n = carte.Count;
			if (slotManager != null)
			{
				foreach (Card c in slotManager.GetCarte())
				{
					if (!(c is CardPedina) || !((CardPedina)c).onBoard)
						n++;
				}
			}
			return n;
		}
	}

	SummonerScript Summoner
	{
		get { return GameManager.Instance.GetSummoner(side); }
	}

	/// <summary>
	/// Builds the pile: the player's army on the left, the dropped enemy deck on the right (online
	/// the opponent's cards stay on the other device, so the pile is empty). Units are copies, so
	/// nothing done in the match reaches the stored army.
	/// </summary>
	public virtual void OnStart()
	{
		// A deck with no side set serves the side GameManager gave it to.
		if (side != Side.LEFT && side != Side.RIGHT)
			side = GameManager.Instance.leftDeck == this ? Side.LEFT : Side.RIGHT;
		slotManager.summoner = Summoner;

		IEnumerable<PedinaInfo> army = null;
		if (side == Side.LEFT)
		{
			army = DeckManager.Instance.GetAllArmyInDeck();
		}
		else if (!GameManager.Instance.onlineMode)
		{
			var drop = MatchManager.Instance.GetMatchInfo();
			if (drop != null && drop.droppedEnemyDeck != null)
				army = drop.droppedEnemyDeck.deck;
		}

		if (army != null)
		{
			foreach (PedinaInfo pi in army)
			{
				if (pi == null)
					continue;
				PedinaInfo copy = PedinaInfo.Clone(pi);
				copy.customId = pi.customId;
				SetCard(copy);
			}
		}

		GetElements();

		if (ondateRimanenti != null)
			ondateRimanenti.gameObject.SetActive(MatchManager.Instance.GetMatchInfo() is DropOrdeQuest);
	}

	/// <summary>
	/// Adds the magic cards that the units of the pile earn, one element at a time (NONE earns
	/// none). For example 5 earth units reach bonusLevel2 and add two earth cards.
	/// </summary>
	public void GetElements()
	{
		if (magicCard == null)
			return;

		int[] counter = new int[7];
		foreach (GameObject go in carte)
		{
			CardPedina cp = go.GetComponent<CardPedina>();
			if (cp != null && cp.info != null && (int)cp.info.element > 0 && (int)cp.info.element < counter.Length)
				counter[(int)cp.info.element]++;
		}

		for (int i = 1; i < counter.Length; i++)
		{
			for (int m = 0; m < MagicCardsFor(counter[i]); m++)
				AddMagicCard((Element)i);
		}
	}

	/// <summary>
	/// Number of magic cards earned by n units of one element (0..6).
	/// </summary>
	public static int MagicCardsFor(int n)
	{
		if (n >= bonusLevel6) return 6;
		if (n >= bonusLevel5) return 5;
		if (n >= bonusLevel4) return 4;
		if (n >= bonusLevel3) return 3;
		if (n >= bonusLevel2) return 2;
		if (n >= bonusLevel1) return 1;
		return 0;
	}

	void AddMagicCard(Element el)
	{
		GameObject go = Instantiate(magicCard);
		go.transform.SetParent(transform);
		go.GetComponent<MagicCard>().Initialize(Summoner, el, 0, side == Side.LEFT);
		go.SetActive(false);
		carte.Add(go);
	}

	/// <summary>
	/// Draws n random cards (at most the free slots) into the hand, shows them, and after half a
	/// second opens the placement of the side whose phase it is. An empty pile draws nothing but
	/// still opens the placement.
	/// </summary>
	public virtual IEnumerator Estrai_CR(int n)
	{
		if (n > slotManager.slotAvailable())
			n = slotManager.slotAvailable();

		List<Transform> carteEstratte = DrawFromPile(n);

		slotManager.AssignSlots(carteEstratte);
		StartCoroutine(ActivateCards_CR(carteEstratte));
		yield return new WaitForSeconds(0.5f);
		if (GameManager.Instance.faseCorrente == Fase.posizionamentoDx || GameManager.Instance.faseCorrente == Fase.azioneDx)
			ManagerFasePosizionamento.Instance.posizionaDx();
		else if (GameManager.Instance.faseCorrente == Fase.posizionamentoSx)
			ManagerFasePosizionamento.Instance.posizionaSx();
	}

	/// <summary>
	/// Draws the cards of a turn (cartePerTurno).
	/// </summary>
	public void estrazione()
	{
		StartCoroutine(Estrai_CR(cartePerTurno));
	}

	/// <summary>
	/// Draws one random card into a free slot, with no change of phase: it replaces a used magic
	/// card.
	/// </summary>
	public void EstraiACaso()
	{
		if (slotManager.slotAvailable() == 0)
			return;

		List<Transform> carteEstratte = DrawFromPile(1);
		if (carteEstratte.Count == 0)
			return;

		slotManager.AssignSlots(carteEstratte);
		StartCoroutine(ActivateCards_CR(carteEstratte));
	}

	List<Transform> DrawFromPile(int n)
	{
		carte.RemoveAll(go => go == null);
		List<Transform> carteEstratte = new List<Transform>();
		while (carteEstratte.Count < n && carte.Count > 0)
		{
			int random = Random.Range(0, carte.Count);
			carteEstratte.Add(carte[random].transform);
			carte.RemoveAt(random);
		}
		return carteEstratte;
	}

	/// <summary>
	/// Shows the drawn cards one after the other, 0.08 s apart, each one joining the hand layout
	/// as it appears.
	/// </summary>
	protected IEnumerator ActivateCards_CR(List<Transform> carteEstratte)
	{
		foreach (Transform t in carteEstratte)
		{
			if (t == null)
				continue;

			Card c = t.GetComponent<Card>();
			// A card that left the hand meanwhile stays as it is.
			if (c == null || !slotManager.cards.Contains(c))
				continue;

			t.gameObject.SetActive(true);
			slotManager.ShowCard(c);
			c.Checks();
			yield return new WaitForSeconds(0.08f);
		}
	}

	/// <summary>
	/// Empties the pile and the hand, except the cards of units still on the board.
	/// </summary>
	public void RemoveAllCards()
	{
		foreach (GameObject go in carte)
		{
			if (go != null)
				Destroy(go);
		}
		carte.Clear();

		foreach (Card c in slotManager.GetCarte())
		{
			if (c is CardPedina && ((CardPedina)c).onBoard)
				continue;
			slotManager.FreeSlot(c);
			Destroy(c.gameObject);
		}
	}

	/// <summary>
	/// Takes every magic card out of the pile and the hand.
	/// </summary>
	public void RemoveAllMagicCard()
	{
		foreach (GameObject go in carte.ToArray())
		{
			if (go != null && go.GetComponent<MagicCard>() != null)
			{
				carte.Remove(go);
				Destroy(go);
			}
		}

		foreach (MagicCard mc in slotManager.GetCarteMagic())
			slotManager.RemoveMagicCard(mc);
	}

	/// <summary>
	/// Adds a hidden card for the unit to the pile.
	/// </summary>
	public void SetCard(PedinaInfo pi)
	{
		if (card == null || pi == null)
			return;

		GameObject go = Instantiate(card);
		go.transform.SetParent(transform);
		CardPedina cp = go.GetComponent<CardPedina>();
		if (cp != null)
			cp.Initialize(pi, Summoner, side == Side.LEFT);
		go.SetActive(false);
		carte.Add(go);
	}

	/// <summary>
	/// Takes the first card of the unit with this character id out of the pile and hands it over,
	/// shown, to the caller (who puts it in a hand); null if the pile has none.
	/// </summary>
	public CardPedina GetCard(int id)
	{
		return TakeFromPile(cp => cp.info.characterId == id);
	}

	/// <summary>
	/// As GetCard, by the unit's customId.
	/// </summary>
	public CardPedina GetCardByCustomId(int customId)
	{
		return TakeFromPile(cp => cp.info.customId == customId);
	}

	CardPedina TakeFromPile(System.Predicate<CardPedina> match)
	{
		foreach (GameObject go in carte)
		{
			CardPedina cp = go == null ? null : go.GetComponent<CardPedina>();
			if (cp != null && cp.info != null && match(cp))
			{
				carte.Remove(go);
				go.SetActive(true);
				return cp;
			}
		}
		return null;
	}

	/// <summary>
	/// The unit with this customId among the cards not played yet (pile first, then hand), or null.
	/// </summary>
	public PedinaInfo GetPedinaByCustomId(int customId)
	{
		CardPedina cp = FindByCustomId(customId);
		return cp == null ? null : cp.info;
	}

	/// <summary>
	/// Removes the card of the unit with this customId from the pile or the hand (the unit was put
	/// on the board without its card).
	/// </summary>
	public void RemovePedinaByCustomId(int customId)
	{
		CardPedina cp = FindByCustomId(customId);
		if (cp == null)
			return;

		carte.Remove(cp.gameObject);
		slotManager.FreeSlot(cp);
		Destroy(cp.gameObject);
	}

	CardPedina FindByCustomId(int customId)
	{
		foreach (GameObject go in carte)
		{
			CardPedina cp = go == null ? null : go.GetComponent<CardPedina>();
			if (cp != null && cp.info != null && cp.info.customId == customId)
				return cp;
		}
		foreach (CardPedina cp in slotManager.GetCartePedina())
		{
			if (!cp.onBoard && cp.info != null && cp.info.customId == customId)
				return cp;
		}
		return null;
	}
}
