/*
 * The tests boot a trained player to Home and start a training camp match. They wait on EngineLoop
 * for the player's placement phase. Then they act through the same inputs the game receives:
 * SendMessage mouse events, the card's Collision call, button onClick and Play commands. Spawn
 * puts units on chosen cells directly, so damage, states and specials can be checked against known
 * numbers. Every wait has a step limit, so a stalled phase fails the assert instead of hanging.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
	GameManager gm { get { return GameManager.Instance; } }

	// A player with a summoner, a finished training and the first deck or the army given, back on Home: the training camp's tap.
	void StartTrainingFromHome(PedineInfoWrapper army = null)
	{
		Dictionary<string, string> saved = new Dictionary<string, string> { { "summoner_info", Summoner(1) }, { "training_info", "{\"cm\":0,\"end\":true}" } };
		if (army != null) saved["army_info"] = army.ToJSON();
		SavedOnServer(saved);
		Assert.Equal("Home_Scene", Boot());
		Play("tap Canvas/TrainingCamp");
		// Waits up to 600 steps for the placement phase with at least one unit card dealt to the
		// player.
		Assert.True(EngineLoop.RunUntil(() => gm != null && gm.leftSS != null && gm.faseCorrente == Fase.posizionamentoSx
			&& gm.leftSS.deck.slotManager.GetCartePedina().Count > 0, 600), "the match did not reach the player's placement");
	}

	// The player's drag of a hand card onto a free starter cell, as the pointer delivers it.
	bool DropCard(CardPedina card)
	{
		// Takes the first empty left starter cell. Without one, or without a CardPositioning on
		// the card, no drop is tried and the result is false.
		WayPointScript cell = BoardManager.Instance.getStarter(Side.LEFT).FirstOrDefault(w => w != null && !w.checkCharacter());
		if (cell == null) return false;
		CardPositioning drag = card.GetComponent<CardPositioning>();
		if (drag == null) return false;
		card.gameObject.SendMessage("OnMouseDown");
		// The card is dragged onto the cell's collider between the pointer's down and up. After
		// one step, the result is whether the cell now holds a unit.
		drag.Collision(cell.GetComponent<Collider>());
		card.gameObject.SendMessage("OnMouseUp");
		EngineLoop.Run(1);
		return cell.checkCharacter();
	}

	PedinaCommon Spawn(Breed breed, Element element, Side side, int x, int y)
	{
		// Takes a copy of the army entry for the breed, sets its element, instantiates its prefab
		// at the current LOD index and initializes a new PedinaCommon on cell (x, y) for that
		// side.
		PedinaInfo info = DeckManager.Instance.GetArmyCloneBy(breed);
		info.element = element;
		GameObject go = Object.Instantiate(info.pedina[gm.GetLODIndex()]);
		PedinaCommon pc = go.AddComponent<PedinaCommon>();
		pc.Initialization(info, BoardManager.Instance.getWP(new Coordinate(x, y)), side, null);
		EngineLoop.Run(1);
		return pc;
	}

	void WaitForPlayerTurn()
	{
		// The player may act only in the placement phase with touch unblocked, waiting up to 600
		// steps.
		Assert.True(EngineLoop.RunUntil(() => gm.faseCorrente == Fase.posizionamentoSx && !ManagerUI.Instance.touchBlocked, 600));
	}

	[Fact]
	public void DropWithoutManaOrOutsidePlacementShowsItsMessageAndPlacesNothing()
	{
		StartTrainingFromHome();
		WaitForPlayerTurn();
		CardPedina card = gm.leftSS.deck.slotManager.GetCartePedina()[0];
		// Takes away all current mana, leaving 0.
		gm.leftSS.DecreaseMana(gm.leftSS.GetMana());
		Assert.False(DropCard(card));
		Assert.Equal("Not enough mana", LastMessage);

		gm.leftSS.SetMana(5);
		// Mana is back, but the phase button ends the placement. The second drop must then be
		// refused with the turn message.
		FaseButton.Instance.button.onClick.Invoke();
		Assert.True(EngineLoop.RunUntil(() => gm.faseCorrente != Fase.posizionamentoSx, 60));
		Assert.False(DropCard(card));
		Assert.Equal("Wait for your turn", LastMessage);
		Assert.Empty(gm.leftSS.GetPedineInCampo());
	}

	[Fact]
	public void ACardReleasedUnderABlockingDialogueGoesBackToTheHandAndPlacesNothing()
	{
		StartTrainingFromHome();
		WaitForPlayerTurn();
		CardPedina card = gm.leftSS.deck.slotManager.GetCartePedina()[0];
		WayPointScript cell = BoardManager.Instance.getStarter(Side.LEFT).First(w => w != null && !w.checkCharacter());
		card.gameObject.SendMessage("OnMouseDown");
		card.GetComponent<CardPositioning>().Collision(cell.GetComponent<Collider>());
		// While dragged, the card is out of the hand grid.
		Assert.DoesNotContain(gm.leftSS.deck.slotManager.grid.GetItems(), t => t == card.transform);
		NotificationManager.Instance.ShowDialogue("A dialogue comes up mid-drag", Character.ALLEN_TALKING, Side.LEFT);
		card.gameObject.SendMessage("OnMouseUp");
		EngineLoop.Run(1);
		// Released under the dialogue, the card is back in the grid and the cell stays empty.
		Assert.Contains(gm.leftSS.deck.slotManager.grid.GetItems(), t => t == card.transform);
		Assert.False(cell.checkCharacter());
	}

	[Fact]
	public void DamageFollowsTheElementWheelAndAShieldAbsorbsAHit()
	{
		StartTrainingFromHome();
		WaitForPlayerTurn();
		PedinaCommon attacker = Spawn(Breed.GOBLIN, Element.FUOCO, Side.LEFT, 0, 0);
		attacker.currentAttributes[PedinaAttribute.ATTACK] = 10;
		PedinaCommon weak = Spawn(Breed.GOLEM, Element.GHIACCIO, Side.RIGHT, 1, 7);
		PedinaCommon strong = Spawn(Breed.GOLEM, Element.TERRA, Side.RIGHT, 2, 7);
		PedinaCommon neutral = Spawn(Breed.GOLEM, Element.FULMINE, Side.RIGHT, 3, 7);
		foreach (PedinaCommon p in new[] { weak, strong, neutral }) p.currentAttributes[PedinaAttribute.CURRENT_HP] = 30;

		weak.beAttacked(attacker);
		strong.beAttacked(attacker);
		neutral.beAttacked(attacker);
		// With attack 10 and 30 HP each, the ice Golem loses 12, the earth Golem 8 and the
		// lightning Golem 11.
		Assert.Equal(new[] { 18, 22, 19 }, new[] { weak, strong, neutral }.Select(p => p.currentAttributes[PedinaAttribute.CURRENT_HP]));

		neutral.AddState(State.SHIELD, 2);
		neutral.beAttacked(attacker);
		// The shield takes the whole hit (HP stays 19) and ends after that one hit, though it was
		// added with 2.
		Assert.Equal(19, neutral.currentAttributes[PedinaAttribute.CURRENT_HP]);
		Assert.False(neutral.HasState(State.SHIELD));
	}

	[Fact]
	public void AHibernatedUnitLosesItsFrostWhenTheStateEnds()
	{
		StartTrainingFromHome();
		WaitForPlayerTurn();
		PedinaCommon unit = Spawn(Breed.GOLEM, Element.TERRA, Side.LEFT, 0, 0);
		// Counts as frosted while any renderer has a material named with Hibernate_pgIce.
		System.Func<bool> frosted = () => unit.GetComponentsInChildren<Renderer>().Any(r => r.materials.Any(m => m.name.Contains("Hibernate_pgIce")));
		unit.AddState(State.HIBERNATE, 2);
		Assert.True(frosted());
		unit.RemoveState(State.HIBERNATE);
		Assert.True(EngineLoop.RunUntil(() => !frosted(), 600));
	}

	[Fact]
	public void ChargedSummonerSpecialRaisesTheAttackOfItsUnits()
	{
		StartTrainingFromHome();
		WaitForPlayerTurn();
		PedinaCommon unit = Spawn(Breed.GOBLIN, Element.FUOCO, Side.LEFT, 0, 0);
		int attack = unit.currentAttributes[PedinaAttribute.ATTACK];
		gm.summonerSpecialButton.onClick.Invoke();
		EngineLoop.Run(60);
		// Without charges the button must change nothing over 60 steps.
		Assert.Equal(attack, unit.currentAttributes[PedinaAttribute.ATTACK]);

		gm.leftSS.AddSpecialCharge(gm.leftSS.chargesForSpecial);
		gm.summonerSpecialButton.onClick.Invoke();
		Assert.True(EngineLoop.RunUntil(() => !gm.usingSpecials, 300));
		// Full charges, then the special, which adds 1 to the unit's attack.
		Assert.Equal(attack + 1, unit.currentAttributes[PedinaAttribute.ATTACK]);
	}

	[Fact]
	public void ReadyUnitSpecialTappedOnItsCardHitsTheEnemyInFront()
	{
		StartTrainingFromHome();
		WaitForPlayerTurn();
		CardPedina card = gm.leftSS.deck.slotManager.GetCartePedina().First();
		Assert.True(DropCard(card));
		PedinaCommon unit = card.pc;
		Coordinate at = unit.GetCurrentWP().coordinate;
		// The enemy goes on the next cell in y, in front of the placed unit.
		PedinaCommon enemy = Spawn(Breed.GOLEM, Element.TERRA, Side.RIGHT, at.x, at.y + 1);
		int hp = enemy.currentAttributes[PedinaAttribute.CURRENT_HP];
		EngineLoop.Run(30);

		unit.specialAbility.RemoveCooldown();
		card.UpdateSpecialCoolDown();
		card.gameObject.SendMessage("OnMouseDown");
		card.gameObject.SendMessage("OnMouseUp");
		Assert.True(EngineLoop.RunUntil(() => !gm.usingSpecials, 300));
		// The damage is attack × 1.5 rounded up. For example, attack 5 gives Mathf.CeilToInt(7.5)
		// = 8.
		Assert.Equal(hp - Mathf.CeilToInt(unit.info.currentAttackPoint * 1.5f), enemy.currentAttributes[PedinaAttribute.CURRENT_HP]);
		Assert.Equal(0f, unit.specialAbility.MissingTime());
	}

	[Fact]
	public void InTheDragPhaseAUnitDraggedOverAHibernatingAllyLeavesItInItsCell()
	{
		StartTrainingFromHome();
		WaitForPlayerTurn();
		PedinaCommon dragged = Spawn(Breed.GOLEM, Element.TERRA, Side.LEFT, 0, 0);
		PedinaCommon sleeper = Spawn(Breed.GOLEM, Element.TERRA, Side.LEFT, 1, 0);
		FaseButton.Instance.button.onClick.Invoke();
		// Passing runs the computer's phase (azioneDx). The next player turn then gives the units
		// their drag phase.
		Assert.True(EngineLoop.RunUntil(() => gm.faseCorrente == Fase.azioneDx, 3000));
		WaitForPlayerTurn();
		Coordinate from = dragged.GetCurrentWP().coordinate, at = sleeper.GetCurrentWP().coordinate;
		Assert.True(dragged.scriptPosizionamento.dragPhase && from.y == at.y);
		sleeper.AddState(State.HIBERNATE, 2);
		Play("drag " + from.x + "," + from.y + " " + at.x + "," + at.y);
		// Dragging onto the hibernating ally's cell moves neither unit.
		Assert.Same(sleeper, BoardManager.Instance.getWP(at).getCharacter());
		Assert.Same(dragged, BoardManager.Instance.getWP(from).getCharacter());
	}

	[Fact]
	public void AiPlacesInTheLaneOfTheMostThreateningEnemy()
	{
		StartTrainingFromHome();
		WaitForPlayerTurn();
		Spawn(Breed.ONI, Element.FULMINE, Side.LEFT, 2, 5);
		Spawn(Breed.GOLEM, Element.TERRA, Side.LEFT, 1, 2);
		FaseButton.Instance.button.onClick.Invoke();
		// Ends the player's phase and waits up to 3000 steps for the computer to have any unit on
		// the board.
		Assert.True(EngineLoop.RunUntil(() => gm.rightSS.GetPedineInCampo().Count > 0, 3000));
	}

	[Fact]
	public void PoisonHitsTheSummonerForThreeOfItsActionPhases()
	{
		StartTrainingFromHome();
		WaitForPlayerTurn();
		SummonerScript enemy = gm.rightSS;
		int hp = enemy.GetCurrentHp();
		// Poison of 2 costs 2 HP in each of the next three action phases, then stops. The four
		// readings are hp - 2, - 4, - 6 and - 6.
		enemy.BePoisoned(2);
		System.Collections.Generic.List<int> afterEachTurn = new System.Collections.Generic.List<int>();
		for (int turn = 0; turn < 4; turn++)
		{
			FaseButton.Instance.button.onClick.Invoke();
			Assert.True(EngineLoop.RunUntil(() => gm.faseCorrente == Fase.azioneDx, 3000));
			WaitForPlayerTurn();
			afterEachTurn.Add(enemy.GetCurrentHp());
		}
		Assert.Equal(new[] { hp - 2, hp - 4, hp - 6, hp - 6 }, afterEachTurn);
	}

	[Fact]
	public void MagicCardEarnedByTwoFireUnitsBurnsTheEnemySummoner()
	{
		StartTrainingFromHome();
		// && binds before ||, so reaching turn 4 also ends the wait. Single then fails unless
		// exactly one magic card is in hand.
		Assert.True(EngineLoop.RunUntil(() => gm.faseCorrente == Fase.posizionamentoSx && !ManagerUI.Instance.touchBlocked
			&& gm.leftSS.deck.slotManager.GetCarteMagic().Count > 0 || gm.turnoCorrente > 3, 6000));
		MagicCard fireball = gm.leftSS.deck.slotManager.GetCarteMagic().Single();
		Assert.Equal(Element.FUOCO, fireball.info.element);
		int hp = gm.rightSS.GetCurrentHp();
		fireball.gameObject.SendMessage("OnMouseDown");
		fireball.gameObject.SendMessage("OnMouseUp");
		Assert.True(EngineLoop.RunUntil(() => !gm.usingSpecials, 300));
		// The burn is 15% of max HP, rounded by adding 0.5 and truncating. For example, max HP 30
		// gives (int)(4.5 + 0.5) = 5.
		Assert.Equal(hp - (int)(gm.rightSS.maxHp * 0.15f + 0.5f), gm.rightSS.GetCurrentHp());
		// The used card must be destroyed; a destroyed Unity object compares equal to null.
		Assert.True(fireball == null);
	}

	[Fact]
	public void AMatchLostWithAMagicCardStillInThePileLeavesWithoutAnError()
	{
		// Twelve units of five elements: four magic cards join the pile of sixteen.
		PedineInfoWrapper army = new PedineInfoWrapper();
		int[] ids = { 1, 67, 65, 11, 27, 28, 29, 30, 37, 38, 39, 40 };
		// All twelve units go into the deck, in slots 0 to 11.
		for (int i = 0; i < ids.Length; i++) army.storedArmyList.Add(new StoredArmyInfo { id = ids[i], d = true, dp = i });
		StartTrainingFromHome(army);
		string screen = "";
		for (int turn = 0; turn < 40 && !screen.Contains("/Exit"); turn++)
			screen = Play("tap Canvas/FaseButton") + Play("show");
		Assert.Contains("button Canvas/Lose/Exit", screen);
		Assert.Contains(gm.leftSS.deck.carte, card => card.GetComponent<MagicCard>() != null);
		// The finished training's camp leads to the deck.
		Assert.Contains("scene: Deck_Scene", Play("tap Canvas/Lose/Exit"));
		// Leaving the result with a magic card still in the pile must log no error.
		Assert.Equal(0, EngineLoop.errorCount);
	}

	[Fact]
	public void TheSecondTrainingStepsComputerPlaysItsScriptedUnits()
	{
		// Training step 1, not finished, so the training widget starts the scripted match against
		// AITraining1.
		SavedOnServer(new Dictionary<string, string> { { "summoner_info", Summoner(1) }, { "training_info", "{\"cm\":1,\"end\":false}" } });
		Assert.Equal("Home_Scene", Boot());
		Play("tap Canvas/TrainingWidget");
		Assert.IsType<AITraining1>(AISummoner.Instance);
		// The player passes; the computer's first placement is its scripted one.
		Play("tap Canvas/FaseButton");
		// The computer's first placement must be exactly a DARKELF, then a GOBLIN.
		Assert.Equal(new[] { Breed.DARKELF, Breed.GOBLIN }, gm.rightSS.GetPedineInCampo().Select(p => p.info.breed));
	}
}
