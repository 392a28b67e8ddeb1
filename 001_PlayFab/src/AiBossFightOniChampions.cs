/*
 * OnStart reads the breed and difficulty from the quest, empties the deck, sets the spawn square
 * to (2,6), removes the summoner special and starts SetPedineInCampo, which builds the single
 * champion. Each turn DoAction sets the champion's movement from its damage, re-adds the summoner
 * shield if it is missing, and applies the periodic unit shield. UseMagicCards_CR then casts FUOCO
 * on a difficulty-dependent interval and hands over to UnitsSpecialActions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Oni boss: one champion whose stats are fixed by difficulty; it steps toward the player when
/// damaged and gets a shield every third turn.
/// </summary>
public class AiBossFightOniChampions : AISummoner {
	
	
	private int numOfPedine = 4;
	private DropBossfightQuest.Difficulty difficulty;
	private int turn;
	private List<PedinaInfo> pedineList;
	public Coordinate spawnPosition;
	/// <summary>
	/// This is the champion's missing HP at the last check. It starts at 0, so the champion moves
	/// on the first turn only if it has already taken damage.
	/// </summary>
	private int pedinaDamage;
	public Breed breed = Breed.ONI;
	
	public override void OnStart()
	{
		base.OnStart();
		
		turn = 0;
		summoner.specialActionScore = 1;
		breed = (MatchManager.Instance.GetMatchInfo () as DropBossfightQuest).pBreed;
		difficulty = (MatchManager.Instance.GetMatchInfo () as DropBossfightQuest).diffLevel;
		
		summoner.deck.RemoveAllCards ();
		spawnPosition = new Coordinate (2, 6);
		summoner.summonerSpecial = null;
		
		StartCoroutine(SetPedineInCampo());
	}
	
	
	private IEnumerator SetPedineInCampo()
	{
		
		pedineList = new List<PedinaInfo> ();

		// The integer Range excludes its upper bound, so a random element value from 1 to 6 is
		// drawn. AYA, DENEB and SEISHIN then override it with a fixed element.
		Element element = (Element)UnityEngine.Random.Range (1, 7);
		if (breed == Breed.AYA) {
			element = Element.LUCE;
		} else if (breed == Breed.DENEB) {
			element = Element.FUOCO;
		} else if (breed == Breed.SEISHIN) {
			element = Element.FULMINE;
		}

		PedinaInfo pedina = DeckManager.Instance.GetArmyCloneBy (breed, element);	
		if (pedina == null)
			yield break;
		// The fixed customId of 100 is used to retrieve the card below. The unit is always
		// upgraded to level 6, and life and attack are then overwritten by difficulty. Life goes
		// from 30 at 1 up by 5 per level to 55 at 6, and attack from 5 to 17. Any other value
		// keeps the upgraded stats.
		pedina.customId = 100;		
		pedina.UpgradeToLevel (6);
		
		if (pedina != null) {
			switch ((int)difficulty) {
			case 1:
				{
					pedina.currentLifePoint = 30;
					pedina.currentAttackPoint = 5;
					break;
				}
			case 2:
				{
					pedina.currentLifePoint = 35;
					pedina.currentAttackPoint = 7;
					break;
				}
			case 3:
				{
					pedina.currentLifePoint = 40;
					pedina.currentAttackPoint = 10;
					break;
				}
			case 4:
				{
					pedina.currentLifePoint = 45;
					pedina.currentAttackPoint = 12;
					break;
				}
			case 5:
				{
					pedina.currentLifePoint = 50;
					pedina.currentAttackPoint = 15;
					break;
				}
			case 6:
				{
					pedina.currentLifePoint = 55;
					pedina.currentAttackPoint = 17;
					break;
				}
			}
		}
		
		pedineList.Add (pedina);
		summoner.deck.SetCard (pedina);
		
		CardPedina cp = summoner.deck.GetCardByCustomId (pedina.customId);
		
		if(cp != null)
		{
			cp.slotManager = summoner.deck.slotManager;
			deck.cards.Add(cp);
			PiazzaPedina(cp, spawnPosition);
		}
		
		foreach (PedinaCommon pc in summoner.GetPedineInCampo().ToArray()) {
			// Clearing the directions keeps the champion in place until DoAction first sees
			// damage.
			pc.direction.Clear();
		}
		yield break;
	}
	
	public override IEnumerator DoAction()
	{
		yield return new WaitForSeconds(2f);
		
		caselle.Clear ();
		caselle = BoardManager.Instance.getStarter (summoner.side);
		turn++;
		
		foreach (PedinaCommon pc in summoner.GetPedineInCampo().ToArray())
		{
			if (pc.info.breed == breed) {
				// The champion walks one step only on turns when its missing HP changed since the last
				// check; otherwise it stays.
				if (pedinaDamage != pc.MissingHp ()) {
					pedinaDamage = pc.MissingHp ();
					pc.direction = new List<Direction> { Direction.FORWARD };
				} else {
					pc.direction.Clear();
				}
			}
		}	

		// The summoner's own shield is restored every turn whenever it is missing.
		if (!summoner.HasShield ()) {
			summoner.GetShield();
		}
		// On turns 3, 6, 9 and so on, each champion without a shield gets a permanent one
		// (duration -1).
		if (turn % 3 == 0) {
			foreach (PedinaCommon pc in summoner.GetPedineInCampo().ToArray()) {
				if (pc.info.breed == breed && !pc.HasState(State.SHIELD)) {
					pc.AddState(State.SHIELD, -1);
				}
			}
		}

		if (caselle.Count <= 0) {
			endPosizionamento ();
			yield break;
		}

		endPosizionamento ();
		yield break;
	}	
	
	
	public override IEnumerator UseMagicCards_CR()
	{
		
		// FUOCO is cast every third turn at difficulty 1 to 3 and every second turn at 4 to 6.
		// Other values cast nothing.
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
			break;
		}
		case 3:
		{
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
			break;
		}
		case 5:
		{			
			
			if (turn % 2 == 0)
			{
				summoner.ParseNetworkMagicCard(Element.FUOCO);
			}
			break;
		}
		case 6:
		{				
			if (turn % 2 == 0)
			{
				summoner.ParseNetworkMagicCard(Element.FUOCO);
			}
			break;
		}
		}
		yield return new WaitForSeconds(3f);
		UnitsSpecialActions();
	}
}
