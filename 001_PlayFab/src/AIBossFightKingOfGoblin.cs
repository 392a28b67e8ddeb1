/*
 * Runs a goblin-king boss that starts with a single SEISHIN unit at (3,7), while the cards of the
 * quest's breed stay in the deck to be placed in later turns. DoAction waits 2 seconds, counts the
 * turn and calls UnitsSpecialActions. That starts UseUnitSpecialActions_CR, which runs specials
 * and then starts InserisciEDragga to drag units and place up to goblinPerTurno cards before
 * ending placement. UseMagicCards_CR casts cards by difficulty and turn, then ends the turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIBossFightKingOfGoblin : AISummoner {

	private int summonerSpecialPlayed;
	private DropBossfightQuest.Difficulty difficulty;
	private int turn;
	public int goblinMorti;
	/// <summary>
	/// This is the cap on deck cards placed in each InserisciEDragga run.
	/// </summary>
	public int goblinPerTurno = 2;
	public Breed breed;

	public override void OnStart()
	{
		base.OnStart();

		summonerSpecialPlayed = 0;
		turn = 0;
		breed = (MatchManager.Instance.GetMatchInfo () as DropBossfightQuest).pBreed;
		difficulty = (MatchManager.Instance.GetMatchInfo () as DropBossfightQuest).diffLevel;

		summoner.deck.RemoveAllCards ();

		StartCoroutine(SetPedineInCampo());
	}


	private IEnumerator SetPedineInCampo()
	{
		List<PedinaInfo> pedine = new List<PedinaInfo> ();
		// The first card comes from the breed-only overload and is SEISHIN. The rest are taken
		// from the quest's breed by element.
		pedine.Add ( DeckManager.Instance.GetArmyCloneBy (Breed.SEISHIN) );
		pedine.Add ( DeckManager.Instance.GetArmyCloneBy (breed, Element.FUOCO) );
		pedine.Add ( DeckManager.Instance.GetArmyCloneBy (breed, Element.GHIACCIO) );
		pedine.Add ( DeckManager.Instance.GetArmyCloneBy (breed, Element.FULMINE) );
		pedine.Add ( DeckManager.Instance.GetArmyCloneBy (breed, Element.LUCE) );
		pedine.Add ( DeckManager.Instance.GetArmyCloneBy (breed, Element.TERRA) );
		pedine.Add ( DeckManager.Instance.GetArmyCloneBy (breed, Element.VUOTO) );
		pedine.Add ( DeckManager.Instance.GetArmyCloneBy (breed, Element.FUOCO) );
		pedine.Add ( DeckManager.Instance.GetArmyCloneBy (breed, Element.GHIACCIO) );

		foreach (PedinaInfo pi in pedine) {
			if (pi != null) {
				pi.UpgradeToLevel ((int)difficulty);
				summoner.deck.SetCard (pi);
				// Here the card is looked up by characterId, not by customId.
				CardPedina cp = summoner.deck.GetCard (pi.characterId);

				if (cp != null) {
					cp.slotManager = summoner.deck.slotManager;
					deck.cards.Add (cp);
					// Only SEISHIN cards are placed now. All other found cards stay in deck.cards
					// for GetRandomCard in later turns.
					if (pi.breed == Breed.SEISHIN) {
						PiazzaPedina (cp, new Coordinate (3, 7));
					}
				}
			}
		}
		yield break;
	}

	public override IEnumerator DoAction()
	{
		yield return new WaitForSeconds(2f);
		turn++;
		UnitsSpecialActions();

	}

	private IEnumerator InserisciEDragga()
	{
		// Every unit except SEISHIN is offered a drag, with a random pause after each one that is
		// dragged.
		foreach (PedinaCommon pc in summoner.GetPedineInCampo()) {
			if (pc.info.breed == Breed.SEISHIN) {
				continue;
			}
			if (TryDrag (pc)) {
				yield return new WaitForSeconds (Random.Range (0.4f, 1.2f));
			}
		}
		caselle.Clear ();
		caselle = BoardManager.Instance.getStarter (summoner.side);
		// With no free starting square, placement ends before any card is drawn.
		if (caselle.Count == 0) {
			endPosizionamento ();
			yield break;
		}

		CalculateScore ();
		int goblinPiazzati = 0;
		// Each pass draws a random card, waits, and places it. The loop stops on no card, a failed
		// placement, or after goblinPerTurno placements. With the default of 2, two goblins are
		// placed and then placement ends.
		while (true) {
			CardPedina pedina = GetRandomCard ();
			if (pedina == null) {
				endPosizionamento ();
				yield break;
			}

			yield return new WaitForSeconds (Random.Range (0.5f, 1.5f));

			if (!PiazzaPedina (pedina)) {
				endPosizionamento ();
				yield break;
			}

			goblinPiazzati++;
			if (goblinPiazzati >= goblinPerTurno) {
				endPosizionamento ();
				yield break;
			}
		}
	}

	public override IEnumerator UseUnitSpecialActions_CR()
	{
		foreach (PedinaCommon pc in summoner.GetPedineInCampo()) {

			if (pc.specialAbility != null && pc.info.breed == Breed.SEISHIN) {
				while (true) {
					// The SEISHIN special is reused with its cooldown reset while the summoner has
					// dead units and the special can act (a hibernated Seishin cannot).
					if (summoner.GetPedineMorteCount () <= 0) {
						break;
					}
					pc.specialAbility.coolDown = 0;
					if (!pc.IsSpecialActionAvailable ()) {
						break;
					}
					pc.SpecialAction ();
					yield return new WaitForSeconds (3f);
				}
			} else if (pc.specialAbility != null && pc.specialAbility.GetSpecialScore() > 7){
				pc.SpecialAction ();
				yield return new WaitForSeconds (3f);
			}     
		}
		// Card placement starts only after all specials have run.
		StartCoroutine(InserisciEDragga());
	}

	public override void UseMagicCards()
	{
		StartCoroutine(UseMagicCards_CR());
	}

	public override IEnumerator UseMagicCards_CR()
	{

		// Difficulty 1 casts FUOCO every third turn. Difficulty 2 casts TERRA every third and
		// FUOCO every second turn, and 3 swaps those intervals. Difficulty 4 casts both every
		// second turn, while 5 and 6 cast FUOCO every second turn and TERRA every turn.
		switch ((int)difficulty)
		{
		case 1:
			{
				if (turn % 3 == 0)
				{
					summoner.ParseNetworkMagicCard(Element.FUOCO);
				}
				break;
			}
		case 2:
			{
				if (turn % 3 == 0)
				{
					summoner.ParseNetworkMagicCard(Element.TERRA);
				}
				if (turn % 2 == 0)
				{
					summoner.ParseNetworkMagicCard(Element.FUOCO);
				}
				break;
			}
		case 3:
			{
				if (turn % 2 == 0)
				{
					summoner.ParseNetworkMagicCard(Element.TERRA);
				}
				if (turn % 3 == 0)
				{
					summoner.ParseNetworkMagicCard(Element.FUOCO);
				}
				break;
			}
		case 4:
			{
				if (turn % 2 == 0)
				{
					summoner.ParseNetworkMagicCard(Element.FUOCO);
				}
				if (turn % 2 == 0)
				{
					summoner.ParseNetworkMagicCard(Element.TERRA);
				}
				break;
			}
		case 5:
			{
				if (turn % 2 == 0)
				{
					summoner.ParseNetworkMagicCard(Element.FUOCO);
				}
				if (turn % 1 == 0)
				{
					summoner.ParseNetworkMagicCard(Element.TERRA);
				}
				break;
			}
		case 6:
			{				
				if (turn % 2 == 0)
				{
					summoner.ParseNetworkMagicCard(Element.FUOCO);
				}
				if (turn % 1 == 0)
				{
					summoner.ParseNetworkMagicCard(Element.TERRA);
				}
				break;
			}
		}
		// This ends the turn directly, since the unit specials already ran from DoAction.
		yield return new WaitForSeconds(3f);
		EndTurn();
	}

	public override void UnitsSpecialActions()
	{
		StartCoroutine(UseUnitSpecialActions_CR());
	}
}
