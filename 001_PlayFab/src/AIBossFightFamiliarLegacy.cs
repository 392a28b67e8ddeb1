/*
 * Runs a boss whose four elemental units start on the board with the boss's health and no
 * movement, and whose units each fire a magic card of their element once after they leave the
 * field. OnStart reads the breed and difficulty from the quest and starts SetPedineInCampo, which
 * builds and places the units. Each turn DoAction refreshes the starting squares and scores, fires
 * the pending death cards, then places at most one random deck card. UseMagicCards_CR, which also
 * stands in for the summoner special, casts cards by difficulty and turn. UseUnitSpecialActions_CR
 * runs specials only for units outside the starting four, then ends the turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AiBossFightFamiliarLegacy : AISummoner {
	
	private int summonerSpecialPlayed;
	private DropBossfightQuest.Difficulty difficulty;
	private int turn;
	private List<PedinaInfo> pedineList;
	/// <summary>
	/// This list runs parallel to pedineList by index. True means the unit's death card has already
	/// been cast, so each unit fires it at most once.
	/// </summary>
	private List<bool> pedineDeath;
	private float vitaPercentuale = 0.5f;
	public Breed breed = Breed.FAMILIAR;
	
	public override void OnStart()
	{
		base.OnStart();
		
		summonerSpecialPlayed = 0;
		turn = 0;
		summoner.specialActionScore = 1;
		breed = (MatchManager.Instance.GetMatchInfo () as DropBossfightQuest).pBreed;
		difficulty = (MatchManager.Instance.GetMatchInfo () as DropBossfightQuest).diffLevel;
		
		StartCoroutine(SetPedineInCampo());
	}
	
	
	private IEnumerator SetPedineInCampo()
	{

		pedineList = new List<PedinaInfo>();

		pedineList.Add(DeckManager.Instance.GetArmyCloneBy(breed, Element.FUOCO));
		pedineList.Add(DeckManager.Instance.GetArmyCloneBy(breed, Element.FULMINE));
		pedineList.Add(DeckManager.Instance.GetArmyCloneBy(breed, Element.GHIACCIO));
		pedineList.Add(DeckManager.Instance.GetArmyCloneBy(breed, Element.TERRA));		

		pedineDeath = new List<bool>();
		foreach (PedinaInfo pi in pedineList)
		{
			pedineDeath.Add(false);
		}
		int counter = 0;
		// Each starting unit's life is set to the quest's summonerHealth value.
		int summonerHealt = (MatchManager.Instance.GetMatchInfo () as DropBossfightQuest).summonerHealth;
		
		foreach (PedinaInfo pi in pedineList) {
			if (pi != null) {
				pi.currentLifePoint = summonerHealt;
				// The id is offset by the deck's card count read at that moment. counter advances
				// only when a card is found and placed, so placed units fill columns 0, 1, 2 and 3
				// of row 7 without gaps.
				pi.customId = counter + summoner.deck.countCarte;
				summoner.deck.SetCard(pi);
				CardPedina cp = summoner.deck.GetCardByCustomId(pi.customId);
				if (cp != null)
				{
					cp.slotManager = summoner.deck.slotManager;
					deck.cards.Add(cp);
					PiazzaPedina(cp, new Coordinate(counter++, 7));
				}
			}	
		}	

		foreach (PedinaCommon pc in summoner.GetPedineInCampo().ToArray()) {
			// With an empty direction list, the starting units stay where they were placed.
			pc.direction.Clear();
		}
		yield break;
	}
	
	public override IEnumerator DoAction()
	{

		yield return new WaitForSeconds(2f);

		caselle.Clear ();
		caselle = BoardManager.Instance.getStarter (summoner.side);
		CalculateScore ();
		turn++;

		// A unit still found on the field by customId is skipped, and so is one already flagged.
		// Otherwise it is flagged and its element's card is cast. For example, if the FULMINE unit
		// dies on turn 3, a FULMINE card is cast on turn 3 and never again.
		for (int i=0; i < pedineList.Count; i++) {

			if (FindPedinaInCampo (pedineList [i]))
			{
				continue;
			}
			
			if (pedineDeath[i])
			{
				continue;
			}
			
			pedineDeath[i] = true;
			summoner.ParseNetworkMagicCard(pedineList[i].element);
		}

		// At most one random card is placed per turn, after a random 0.5 to 1.5 second wait. Every
		// path ends with endPosizionamento.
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

		if (caselle.Count <= 0) {
			endPosizionamento ();
			yield break;
		}
		
		endPosizionamento ();
		yield break;
	}
	
	public override IEnumerator SummonerSpecial_CR()
	{
		// The summoner special is replaced by the magic-card routine.
		UseMagicCards();
		yield break;
	}
	
	public override IEnumerator UseMagicCards_CR()
	{
		
		// FUOCO is cast every third turn at difficulty 1 to 3 and every second turn at 4 to 6. The
		// TERRA shield attempt runs every second turn at 2 and 3 and every turn at 4 to 6.
		// Example: at difficulty 2 on turn 6, both run.
		int difficultyInt = (int)difficulty;
		
		switch (difficultyInt)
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
				summoner.ParseNetworkMagicCard(Element.FUOCO);
			}
			if (turn % 2 == 0)
			{
				TryToPlayMagicCard(Element.TERRA);
			}
			break;
		}
		case 3:
		{
			if (turn % 3 == 0)
			{
				summoner.ParseNetworkMagicCard(Element.FUOCO);
			}
			if (turn % 2 == 0)
			{
				TryToPlayMagicCard(Element.TERRA);
			}
			break;
		}
		case 4:
		{
			if (turn % 2 == 0)
			{
				summoner.ParseNetworkMagicCard(Element.FUOCO);
			}
			if (turn % 1 == 0)
			{
				TryToPlayMagicCard(Element.TERRA);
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
				TryToPlayMagicCard(Element.TERRA);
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
				TryToPlayMagicCard(Element.TERRA);
			}
			break;
		}
		}
		yield return new WaitForSeconds(3f);
		UnitsSpecialActions();
	}

	/// <summary>
	/// The element argument is not read. The method gives a permanent SHIELD (duration -1) to the
	/// first starting unit with a special ability that has no shield yet and whose missing HP is at
	/// least half of currentLifePoint, using integer division. With 20 life points, 10 must be
	/// missing. It returns after one shield.
	/// </summary>
	public void TryToPlayMagicCard(Element element)
	{
		foreach (PedinaCommon pc in summoner.GetPedineInCampo().ToArray()) {
			if (pc.specialAbility == null) {
				// Field units without a special are skipped.
				continue;
			}
			foreach (PedinaInfo p in pedineList)
			{
				if (pc.info.customId != p.customId) {
					continue;
				}	
				if (pc.MissingHp () < pc.info.currentLifePoint / 2) {
					continue;
				}
				if (!pc.HasState(State.SHIELD)) {
					pc.AddState(State.SHIELD, -1);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Only units that are not among the starting four, matched by customId, use their special, and
	/// only with a score of 3 or more. Each use is followed by a 1-second pause, and the turn ends
	/// after the loop.
	/// </summary>
	public override IEnumerator UseUnitSpecialActions_CR()
	{
		foreach (PedinaCommon pc in summoner.GetPedineInCampo().ToArray()) {
			
			bool found = false;
			
			if (pc.specialAbility != null) {
				
				foreach (PedinaInfo p in pedineList)
				{
					if (pc.info.customId == p.customId) {
						found = true;
						break;
					}
				}
				
				if (!found && pc.specialAbility.GetSpecialScore() >= 3) {
					pc.SpecialAction ();
					yield return new WaitForSeconds (1f);
				}
				
			}
		}
		EndTurn();
	}
	
	/// <summary>
	/// Presence is decided only by customId among the summoner's units on the field.
	/// </summary>
	private bool FindPedinaInCampo(PedinaInfo pedina)
	{
		List<PedinaCommon> pedineInCampo = summoner.GetPedineInCampo ();
		PedinaCommon pc = pedineInCampo.Find(delegate(PedinaCommon x) {
			return x.info.customId == pedina.customId;
		});
		
		if (pc != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The coordinate (-1,-1) asks for GetBestWp. An occupied target square also falls back to
	/// GetBestWp. The method returns false only when no waypoint is available.
	/// </summary>
	private bool PiazzaPedina(PedinaInfo pedina, Coordinate coordinate)
	{
		WayPointScript currentWP;
		if (coordinate.x == -1 && coordinate.y == -1) {
			currentWP = GetBestWp ();
		} else {
			currentWP = BoardManager.Instance.getWP (coordinate);
			if (currentWP.checkCharacter ()) {
				currentWP = GetBestWp ();
			}
		}

		if (currentWP == null)
		{
			return false;
		}			
		
		CreatePedina (pedina, currentWP);
		return true;
	}
	
	/// <summary>
	/// The prefab is chosen by the current LOD index. RAVEN units get RavenIntegration and all
	/// others get PedinaCommon, and the unit is then initialised on Side.RIGHT.
	/// </summary>
	private void CreatePedina(PedinaInfo pedina, WayPointScript currentWP)
	{
		GameObject p = Instantiate(pedina.pedina[GameManager.Instance.GetLODIndex()]);		
		p.name = "Pedina_" + pedina.nome + "(Amica)";
		
		if (pedina.breed != Breed.RAVEN)
		{
			p.AddComponent<PedinaCommon>();
		}
		else
		{
			p.AddComponent<RavenIntegration>();
		}
		
		p.GetComponent<PedinaCommon>().Initialization(pedina,  currentWP, Side.RIGHT, null, false); 
	}
}
