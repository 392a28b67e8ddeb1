/*
 * Boss-fight AI that starts with four same-breed, same-element units, tagged with customIds
 * 100–103 and placed at once on fixed coordinates. Each turn it refreshes starter cells and gives
 * one unshielded unit a shield. It drags only units that are not among those four, then places one
 * card. It casts FUOCO on a difficulty-based turn schedule.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AiBossFightRavenRitual : AISummoner
{
	private DropBossfightQuest.Difficulty difficulty;
	private int turn;
	private List<PedinaInfo> pedineList;
	public List<Coordinate> spawnPosition;
	private int numOfPedine = 4;
	public Breed breed = Breed.RAVEN;
	public Element element = Element.TERRA;


	public override void OnStart()
	{
		base.OnStart();
		this.turn = 0;
		this.summoner.specialActionScore = 1;
		this.breed = ((DropBossfightQuest)MatchManager.Instance.GetMatchInfo()).pBreed;
		this.element = ((DropBossfightQuest)MatchManager.Instance.GetMatchInfo()).pElement;
		this.difficulty = ((DropBossfightQuest)MatchManager.Instance.GetMatchInfo()).diffLevel;
		// Entry i is the spawn cell of clone i, so the list needs at least numOfPedine entries or
		// the indexer throws.
		this.spawnPosition = new List<Coordinate>();
		this.spawnPosition.Add(new Coordinate(0, 7));
		this.spawnPosition.Add(new Coordinate(3, 7));
		this.spawnPosition.Add(new Coordinate(0, 4));
		this.spawnPosition.Add(new Coordinate(3, 4));
		this.summoner.summonerSpecial = null;
		base.StartCoroutine(this.SetPedineInCampo());
	}



	private IEnumerator SetPedineInCampo()
	{

		this.pedineList = new List<PedinaInfo>();
		for (int i = 0; i < this.numOfPedine; i++)
		{

			PedinaInfo pedina = DeckManager.Instance.GetArmyCloneBy(this.breed, this.element);
			// customIds 100–103 are used both to fetch each clone's card here and in DoAction to
			// tell these spawned units apart.
			pedina.customId = i + 100;
			// The integer division happens before the float conversion, so Round has nothing to
			// round. Difficulty 5 gives 5/3 = 1, so level 2; values 0–2 give 1, 3–5 give 2, and 6
			// gives 3.
			int level = (int)(Mathf.Round((float)((int)this.difficulty / 3)) + 1);
			pedina.UpgradeToLevel(level);
			this.pedineList.Add(pedina);
			this.summoner.deck.SetCard(pedina);
			CardPedina cp = this.summoner.deck.GetCardByCustomId(pedina.customId);
			if (cp != null)
			{
				cp.slotManager = this.summoner.deck.slotManager;
				this.deck.cards.Add(cp);
				this.PiazzaPedina(cp, this.spawnPosition[i]);
			}

		}

		// Clears the direction list of every unit now on the board, iterating over an array
		// snapshot.
		foreach (PedinaCommon pc in this.summoner.GetPedineInCampo().ToArray())
		{
			pc.direction.Clear();
		}
		yield break;
	}

	public override IEnumerator DoAction()
	{
		yield return new WaitForSeconds(2f);
		this.caselle.Clear();
		this.caselle = BoardManager.Instance.getStarter(this.summoner.side);
		// The turn advances even when positioning ends early below, so the magic schedule keeps
		// counting.
		++this.turn;
		if (this.caselle.Count <= 0)
		{
			endPosizionamento();
			yield break;
		}

		TryToPlayShield();
		foreach (PedinaCommon pc in this.summoner.GetPedineInCampo())
		{

			bool founded = false;
			// The continue only moves to the next list entry; the flag records whether any spawned
			// clone shares this unit's customId. If one does, the unit is skipped.
			foreach (PedinaInfo pi in pedineList)
			{
				if (pi.customId == pc.info.customId)
				{
					founded = true;
					continue;
				}
			}
			if (founded)
			{
				continue;
			}



			if (TryDrag(pc))
			{
				yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 1.2f));
			}


		}
		CalculateScore();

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

	private void TryToPlayShield()
	{


		// Shields the first unit without SHIELD and stops, so at most one unit gains it per turn;
		// once all have it, nothing changes.
		foreach (PedinaCommon pc in this.summoner.GetPedineInCampo().ToArray())
		{


			if (pc.HasState(State.SHIELD))
			{
				continue;
			}
			pc.AddState(State.SHIELD, -1);
			break;




		}


	}

	public override IEnumerator UseMagicCards_CR()
	{

		// FUOCO is cast every third turn at values 1–3 and on even turns at 4–6; other values cast
		// nothing before the 3 s wait.
		switch ((int)this.difficulty)
		{

			case 1:
				if (this.turn % 3 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.FUOCO);
				}
				break;
			case 2:
				if (this.turn % 3 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.FUOCO);
				}

				break;
			case 3:

				if (this.turn % 3 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.FUOCO);
				}

				break;
			case 4:
				if (this.turn % 2 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.FUOCO);
				}

				break;

			case 5:
				if (this.turn % 2 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.FUOCO);
				}

				break;

			case 6:
				if (this.turn % 2 == 0)
				{
					this.summoner.ParseNetworkMagicCard(Element.FUOCO);
				}

				break;

		}

		yield return new WaitForSeconds(3f);
		UnitsSpecialActions();


	}



}
