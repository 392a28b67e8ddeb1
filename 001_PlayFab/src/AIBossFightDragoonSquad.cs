/*
 * Runs a boss fight in which the AI side starts with a fixed squad of units instead of playing
 * from a deck. OnStart reads the breed and difficulty from the current DropBossfightQuest, builds
 * per-difficulty tables of elements and board coordinates, empties the deck and starts
 * SetPedineInCampo. That coroutine creates one unit per element entry, upgrades it to the
 * difficulty level, places it on the coordinate with the same index, sets every field unit to move
 * forward and empties the deck again. On each turn DoAction only ends placement after a 2-second
 * wait, and UseMagicCards_CR casts difficulty-dependent magic cards before calling
 * UnitsSpecialActions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AiBossFightDragoonSquad : AISummoner {
	
	
	private int numOfPedine = 12;
	private DropBossfightQuest.Difficulty difficulty;
	private int turn;
	private List<PedinaInfo> pedineList;
	/// <summary>
	/// SetPedineInCampo pairs element entry i with coordinate entry i, so every coordinate list
	/// must be at least as long as its element list. EASY and NORMAL have 4 and 4, EXPERT 6 and 6,
	/// and MASTER and LEGEND 8 and 8. HARD has 4 elements and 6 coordinates, so (1,6) and (2,6) go
	/// unused.
	/// </summary>
	private Dictionary<DropBossfightQuest.Difficulty, List<Element>> dictionaryElement;
	private Dictionary<DropBossfightQuest.Difficulty, List<Coordinate>> dictionaryCoordinate;
	public Breed breed = Breed.DRAGOON;
	
	public override void OnStart()
	{
		base.OnStart();
		
		turn = 0;
		summoner.specialActionScore = 1;
		// The `as` cast yields null if the match info is not a DropBossfightQuest, and reading
		// pBreed then throws.
		breed = (MatchManager.Instance.GetMatchInfo () as DropBossfightQuest).pBreed;
		difficulty = (MatchManager.Instance.GetMatchInfo () as DropBossfightQuest).diffLevel;
		
		dictionaryElement = new Dictionary<DropBossfightQuest.Difficulty, List<Element>> ();
		dictionaryElement.Add (DropBossfightQuest.Difficulty.EASY, new List<Element>{
			Element.FUOCO,
			Element.FULMINE,
			Element.GHIACCIO,
			Element.TERRA
		});
		dictionaryElement.Add (DropBossfightQuest.Difficulty.NORMAL, new List<Element>{
			Element.FUOCO,
			Element.FULMINE,
			Element.GHIACCIO,
			Element.TERRA
		});		
		dictionaryElement.Add (DropBossfightQuest.Difficulty.HARD, new List<Element>{
			Element.FUOCO,
			Element.FUOCO,
			Element.FULMINE,
			Element.GHIACCIO
		});		
		dictionaryElement.Add (DropBossfightQuest.Difficulty.EXPERT, new List<Element>{
			Element.FUOCO,
			Element.FUOCO,
			Element.FULMINE,
			Element.GHIACCIO,
			Element.GHIACCIO,
			Element.TERRA
		});		
		dictionaryElement.Add (DropBossfightQuest.Difficulty.MASTER, new List<Element>{
			Element.FUOCO,
			Element.FUOCO,
			Element.FULMINE,
			Element.FULMINE,
			Element.GHIACCIO,
			Element.GHIACCIO,
			Element.TERRA,
			Element.TERRA
		});		
		dictionaryElement.Add (DropBossfightQuest.Difficulty.LEGEND, new List<Element>{
			Element.FUOCO,
			Element.FUOCO,
			Element.FULMINE,
			Element.FULMINE,
			Element.GHIACCIO,
			Element.GHIACCIO,
			Element.TERRA,
			Element.TERRA
		});
		
		dictionaryCoordinate = new Dictionary<DropBossfightQuest.Difficulty, List<Coordinate>> ();
		dictionaryCoordinate.Add (DropBossfightQuest.Difficulty.EASY, new List<Coordinate>{
			new Coordinate (0, 7),
			new Coordinate (1, 7),
			new Coordinate (2, 7),
			new Coordinate (3, 7)
		});
		dictionaryCoordinate.Add (DropBossfightQuest.Difficulty.NORMAL, new List<Coordinate>{
			new Coordinate (0, 7),
			new Coordinate (1, 7),
			new Coordinate (2, 7),
			new Coordinate (3, 7)
		});		
		dictionaryCoordinate.Add (DropBossfightQuest.Difficulty.HARD, new List<Coordinate>{
			new Coordinate (0, 7),
			new Coordinate (1, 7),
			new Coordinate (2, 7),
			new Coordinate (3, 7),
			new Coordinate (1, 6),
			new Coordinate (2, 6)
		});		
		dictionaryCoordinate.Add (DropBossfightQuest.Difficulty.EXPERT, new List<Coordinate>{
			new Coordinate (0, 7),
			new Coordinate (1, 7),
			new Coordinate (2, 7),
			new Coordinate (3, 7),
			new Coordinate (1, 6),
			new Coordinate (2, 6)
		});		
		dictionaryCoordinate.Add (DropBossfightQuest.Difficulty.MASTER, new List<Coordinate>{
			new Coordinate (0, 7),
			new Coordinate (1, 7),
			new Coordinate (2, 7),
			new Coordinate (3, 7),
			new Coordinate (0, 6),
			new Coordinate (1, 6),
			new Coordinate (2, 6),
			new Coordinate (3, 6)
		});		
		dictionaryCoordinate.Add (DropBossfightQuest.Difficulty.LEGEND, new List<Coordinate>{
			new Coordinate (0, 7),
			new Coordinate (1, 7),
			new Coordinate (2, 7),
			new Coordinate (3, 7),
			new Coordinate (0, 6),
			new Coordinate (1, 6),
			new Coordinate (2, 6),
			new Coordinate (3, 6)
		});
		
		// The deck is emptied here so that it holds only the squad cards that SetPedineInCampo
		// adds.
		summoner.deck.RemoveAllCards ();
		
		// The coroutine reaches no yield before its final yield break, so Unity runs the whole
		// setup inside this call.
		StartCoroutine(SetPedineInCampo());
	}
	
	
	private IEnumerator SetPedineInCampo()
	{
		pedineList = new List<PedinaInfo> ();

		List<Element> difficultyElement = dictionaryElement [difficulty];
		List<Coordinate> difficultyPosition = dictionaryCoordinate [difficulty];

		// The lists are overwritten in place, and they are the same list objects stored in
		// dictionaryElement. For AYA, DENEB and SEISHIN every unit takes one element (LUCE, FUOCO
		// or FULMINE), and the unit count for the difficulty stays the same.
		if (breed == Breed.AYA) {
			for (int i=0; i < difficultyElement.Count; i++) {
				difficultyElement [i] = Element.LUCE;
			}
		} else if (breed == Breed.DENEB) {
			for (int i=0; i < difficultyElement.Count; i++) {
				difficultyElement [i] = Element.FUOCO;
			}
		} else if (breed == Breed.SEISHIN) {
			for (int i=0; i < difficultyElement.Count; i++) {
				difficultyElement [i] = Element.FULMINE;
			}
		}

		int counter = 0;
		foreach (Element elem in difficultyElement) {
			
			PedinaInfo pedina = DeckManager.Instance.GetArmyCloneBy (breed, elem);
			// The 1-based position becomes the unit's customId, which is used to find its card
			// right after SetCard.
			pedina.customId = counter + 1;
			pedina.UpgradeToLevel ((int)difficulty);
			pedineList.Add (pedina);

			summoner.deck.SetCard (pedina);

			// If no card is found the unit is not placed, but counter still advances. Each later
			// element therefore keeps its own coordinate: if the second card is missing, the third
			// still goes to (2,7).
			CardPedina cp = summoner.deck.GetCardByCustomId (pedina.customId);

			if (cp != null) {
				cp.slotManager = summoner.deck.slotManager;
				deck.cards.Add (cp);
				PiazzaPedina (cp, difficultyPosition[counter]);
			}
			counter += 1;

			
		}

		// ToArray copies the field list before iterating. Every unit on the field moves forward
		// with an attack offset of 1.
		foreach (PedinaCommon pc in summoner.GetPedineInCampo().ToArray()) {
			pc.direction = new List<Direction> { Direction.FORWARD };
			pc.attackCoordinatesOffset = 1;
		}

		// The deck is emptied again, so no cards are left for later turns to place.
		summoner.deck.RemoveAllCards ();
		yield break;
	}
	
	public override IEnumerator DoAction()
	{

		yield return new WaitForSeconds(2f);

		// turn counts calls to DoAction and drives no logic in this class. Both branches end
		// placement, so the boss never places units after setup.
		caselle.Clear ();
		caselle = BoardManager.Instance.getStarter (summoner.side);
		turn++;

		if (caselle.Count <= 0) {
			endPosizionamento ();
			yield break;
		}
		
		endPosizionamento ();
		yield break;
	}	

	public override IEnumerator UseMagicCards_CR()
	{
		
		// turn % 1 is always 0, so each listed card is cast on every turn. Difficulty 1 casts
		// TERRA, 2 to 4 cast TERRA then GHIACCIO, and 5 and 6 cast FUOCO then TERRA. Any other
		// value casts nothing.
		int difficultyInt = (int)difficulty;
		
		switch (difficultyInt)
		{
		case 1:
		{
			if (turn % 1 == 0)
			{
				summoner.ParseNetworkMagicCard(Element.TERRA);
			}
			break;
		}
		case 2:
		{
			if (turn % 1 == 0)
			{
				summoner.ParseNetworkMagicCard(Element.TERRA);
			}
			if (turn % 1 == 0)
			{
				summoner.ParseNetworkMagicCard(Element.GHIACCIO);
			}
			break;
		}
		case 3:
		{
			if (turn % 1 == 0)
			{
				summoner.ParseNetworkMagicCard(Element.TERRA);
			}
			if (turn % 1 == 0)
			{
				summoner.ParseNetworkMagicCard(Element.GHIACCIO);
			}
			break;
		}
		case 4:
		{
			if (turn % 1 == 0)
			{
				summoner.ParseNetworkMagicCard(Element.TERRA);
			}
			if (turn % 1 == 0)
			{
				summoner.ParseNetworkMagicCard(Element.GHIACCIO);
			}
			break;
		}
		case 5:
		{
			if (turn % 1 == 0)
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
			if (turn % 1 == 0)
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
		// After a 3-second pause, control passes to the unit special actions.
		yield return new WaitForSeconds(3f);
		UnitsSpecialActions();
	}
}
