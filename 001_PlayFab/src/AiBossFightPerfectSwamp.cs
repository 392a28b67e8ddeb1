/*
 * Boss-fight AI opponent. At start it empties its deck and fills it with twelve clones of the
 * quest's breed, each with a random element and a level set by the quest difficulty. Each turn it
 * waits, then passes every unit it has on the board to the inherited TryDrag. If starter cells are
 * left, it scores the board and places one card. Its magic step casts GHIACCIO and TERRA on a
 * schedule that depends on the difficulty and on the turn counter that DoAction advances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AiBossFightPerfectSwamp : AISummoner
{
	private DropBossfightQuest.Difficulty difficulty;
	private int turn;
	private List<PedinaInfo> pedineList;
	private int numOfPedine = 12;
	public Breed breed = Breed.SEEPIT;


	public override void OnStart()
	{
		base.OnStart();
		this.turn = 0;
		this.summoner.specialActionScore = 1;
		// Both casts need the match info to be a DropBossfightQuest; any other type throws
		// InvalidCastException.
		this.breed = ((DropBossfightQuest)MatchManager.Instance.GetMatchInfo()).pBreed;
		this.difficulty = ((DropBossfightQuest)MatchManager.Instance.GetMatchInfo()).diffLevel;
		// The deck is cleared before SetPedineInCampo refills it, so only the boss clones are in
		// it.
		this.summoner.deck.RemoveAllCards();
		base.StartCoroutine(this.SetPedineInCampo());
	}

	private IEnumerator SetPedineInCampo()
	{
		this.pedineList = new List<PedinaInfo>();
		for (int i = 0; i < this.numOfPedine; i++)
		{
			// Random.Range with int arguments excludes its upper bound, so this picks 1 to (number
			// of Element values − 1) and casts it straight to Element; 0 is never chosen.
			Element elem = (Element)UnityEngine.Random.Range(1, System.Enum.GetValues(typeof(Element)).Length);
			PedinaInfo pedina = DeckManager.Instance.GetArmyCloneBy(this.breed, elem);
			// The first six clones get the full difficulty level and the rest one level less,
			// except at Pupil. For example, difficulty value 3 gives six clones at level 3 and six
			// at level 2.
			if (i < 6)
			{
				pedina.UpgradeToLevel((int)this.difficulty);
			}
			else
			{
				if (this.difficulty != DropBossfightQuest.Difficulty.Pupil)
				pedina.UpgradeToLevel((int)this.difficulty - 1);
				else
				pedina.UpgradeToLevel((int)this.difficulty);
			}
			this.pedineList.Add(pedina);
			this.summoner.deck.SetCard(pedina);
			// Looked up by characterId; GetCard takes the card out of the pile, so clones with the
			// same id each get their own card.
			CardPedina cp = this.summoner.deck.GetCard(pedina.characterId);
			if (cp != null)
			{
				cp.slotManager = this.summoner.deck.slotManager;
				this.deck.cards.Add(cp);
			}
		}
		// The coroutine never yields before this point, so the whole deck is built within the
		// StartCoroutine call.
		yield break;
	}

	public override IEnumerator DoAction()
	{
		yield return new WaitForSeconds(2f);

		++this.turn;
		this.caselle.Clear();
		this.caselle = BoardManager.Instance.getStarter(this.summoner.side);
		foreach (PedinaCommon pc in this.summoner.GetPedineInCampo())
		{


			if (TryDrag(pc))
			{
				yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 1.2f));
			}


		}
		// Units are already dragged before this check, so an empty starter list only skips the new
		// placement.
		if (caselle.Count <= 0)
		{
			endPosizionamento();
			yield break;
		}

		CalculateScore();

		// Every path inside ends with yield break, so the loop body runs at most once and places
		// at most one card per turn.
		while (true)
		{
			CardPedina pedina = GetRandomCard();
			if (pedina == null)
			{
				endPosizionamento();
				yield break;
			}
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.5f));
			PiazzaPedina(pedina);
			endPosizionamento();
			yield break;

		}
	}

	/// <summary>
	/// Returns the first card whose exact type is CardPedina; subclasses of CardPedina are not matched.
	/// </summary>
	private CardPedina GetRandomCard()
	{
		// Cards are scanned in list order, so the pick is deterministic: the earliest-added plain
		// CardPedina.
		foreach (Card c in this.deck.cards)
		{
			if (c.GetType() == typeof(CardPedina))
			{
				return (CardPedina)c;
			}

		}
		return null;
	}

	public override IEnumerator UseMagicCards_CR()
	{
		// Value 1 casts GHIACCIO every third turn. Values 2–3 also cast TERRA on even turns.
		// Values 4–6 cast GHIACCIO on even turns and TERRA every turn, since turn % 1 is always 0.
		// For example, turn 6 at value 2 casts both. Other values cast nothing, but
		// UnitsSpecialActions still runs after 3 s.
		switch ((int)this.difficulty)
		{

			case 1:
				if (this.turn % 3 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.GHIACCIO);
				}
				break;
			case 2:
				if (this.turn % 3 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.GHIACCIO);
				}
				if (this.turn % 2 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.TERRA);
				}
				break;
			case 3:

				if (this.turn % 3 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.GHIACCIO);
				}
				if (this.turn % 2 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.TERRA);
				}
				break;
			case 4:
				if (this.turn % 2 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.GHIACCIO);
				}
				if (this.turn % 1 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.TERRA);
				}
				break;

			case 5:
				if (this.turn % 2 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.GHIACCIO);
				}
				if (this.turn % 1 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.TERRA);
				}
				break;

			case 6:
				if (this.turn % 2 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.GHIACCIO);
				}
				if (this.turn % 1 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.TERRA);
				}
				break;

		}

		yield return new WaitForSeconds(3f);
		UnitsSpecialActions();


	}



}
