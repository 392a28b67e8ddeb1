using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The boss fights of the map's quests 2-7, each opened from its quest's panel, and the rule that its boss AI alone plays.
public class BossFightTests : GameTest
{
	// A player on Home whose quests before this one are over (their waits passed) and whose quest's match is won: its panel's
	// Play opens the boss fight.
	static SummonerScript BossFight<T>(int idQuest) where T : AISummoner
	{
		SavedOnServer(new Dictionary<string, string> { { "summoner_info", Summoner(1) } });
		StoredQuestInfoWrapper saved = new StoredQuestInfoWrapper();
		for (int id = 1; id < idQuest; id++)
			saved.listOfStoredQuest.Add(new StoredQuestInfo { id = id, indx = id == 1 ? 3 : 2, aW = true, d = DateTime.UtcNow.AddHours(-25).ToString() });
		saved.listOfStoredQuest.Add(new StoredQuestInfo { id = idQuest, indx = 1 });
		PlayerPrefs.SetString("quest_info", saved.ToJSON());
		Assert.Equal("Home_Scene", Boot());
		Play("tap Canvas/Map/Content/quest " + idQuest);
		Play("tap Canvas/QuestPanel/Panel/Play");
		Assert.Equal(MatchManager.matchScene, ActiveScene);
		Assert.IsType<T>(AISummoner.Instance);
		return GameManager.Instance.rightSS;
	}

	// The boss's units: breed, element and cell, in board order.
	static string[] Units(SummonerScript boss)
	{
		return boss.GetPedineInCampo().Select(p => p.info.breed + " " + p.info.element + " " + p.GetCurrentWP().coordinate.x + "," + p.GetCurrentWP().coordinate.y).ToArray();
	}

	static int Shielded(SummonerScript boss) { return boss.GetPedineInCampo().Count(p => p.HasState(State.SHIELD)); }

	// The player's turn passes and the boss plays its own, until the player's turn is back.
	static void NextTurn() { Play("tap Canvas/FaseButton"); }

	static void Kill(PedinaCommon unit)
	{
		unit.PreDeath();
		Assert.True(EngineLoop.RunUntil(() => unit == null, 300));
	}

	[Fact]
	public void TheKingOfGoblinsSeishinBringsBackItsFallenGoblinsWhileTwoMoreComeEachTurn()
	{
		SummonerScript boss = BossFight<AIBossFightKingOfGoblin>(2);
		Assert.Equal(new[] { "SEISHIN FULMINE 3,7" }, Units(boss));
		NextTurn();
		PedinaCommon[] goblins = boss.GetPedineInCampo().Where(p => p.info.breed == Breed.GOBLIN).ToArray();
		Assert.Equal(2, goblins.Length);

		PedinaInfo fell = goblins[0].info;
		Kill(goblins[0]);
		Assert.Equal(1, boss.GetPedineMorteCount());
		NextTurn();
		Assert.Equal(0, boss.GetPedineMorteCount());
		Assert.Single(boss.GetPedineInCampo(), p => p.info == fell);

		// A hibernated Seishin cannot bring a goblin back: the boss's turn still ends, with no error.
		boss.GetPedineInCampo().Single(p => p.info.breed == Breed.SEISHIN).AddState(State.HIBERNATE, 2);
		Kill(boss.GetPedineInCampo().First(p => p.info.breed == Breed.GOBLIN));
		NextTurn();
		Assert.Equal(Fase.posizionamentoSx, GameManager.Instance.faseCorrente);
		Assert.Equal(1, boss.GetPedineMorteCount());
		Assert.Equal(0, EngineLoop.errorCount);
	}

	[Fact]
	public void AFallenFamiliarOfTheLegacyCastsItsElementsSpell()
	{
		SummonerScript boss = BossFight<AiBossFightFamiliarLegacy>(3);
		Assert.Equal(new[] { "FAMILIAR FUOCO 0,7", "FAMILIAR FULMINE 1,7", "FAMILIAR GHIACCIO 2,7", "FAMILIAR TERRA 3,7" }, Units(boss));
		// Each familiar has the boss fight's summoner health.
		Assert.All(boss.GetPedineInCampo(), p => Assert.Equal(10, p.currentAttributes[PedinaAttribute.CURRENT_HP]));

		// The fire familiar falls: on its next turn (not one of its every-third-turn spells) the boss casts fire at the player.
		Kill(boss.GetPedineInCampo()[0]);
		NextTurn();
		Assert.Contains("Left Summoner Healt Bar/Hp: 25", Play("show"));
		NextTurn();
		Assert.Contains("Left Summoner Healt Bar/Hp: 25", Play("show"));
	}

	[Fact]
	public void TheOniChampionStepsOnlyWhenHurtAndItsShieldsComeBack()
	{
		SummonerScript boss = BossFight<AiBossFightOniChampions>(4);
		PedinaCommon champion = Assert.Single(boss.GetPedineInCampo());
		Assert.Equal(Breed.ONI, champion.info.breed);
		Assert.Equal(new Coordinate(2, 6), champion.GetCurrentWP().coordinate);
		Assert.Equal(30, champion.currentAttributes[PedinaAttribute.CURRENT_HP]);
		Assert.Equal(5, champion.currentAttributes[PedinaAttribute.ATTACK]);

		// Unhurt it stays; its summoner takes a shield each turn.
		NextTurn();
		Assert.Equal(new Coordinate(2, 6), champion.GetCurrentWP().coordinate);
		Assert.True(boss.HasShield());
		boss.RemoveShield();
		champion.getExplosionDamage(4);
		NextTurn();
		Assert.True(champion.GetCurrentWP().coordinate.y < 6);
		Assert.True(boss.HasShield());
		Assert.False(champion.HasState(State.SHIELD));
		// The third turn shields the champion.
		NextTurn();
		Assert.True(champion.HasState(State.SHIELD));
	}

	[Fact]
	public void TheDragoonSquadLinesUpAtOnceAndShieldsOneOfItsOwnEachTurn()
	{
		SummonerScript boss = BossFight<AiBossFightDragoonSquad>(5);
		Assert.Equal(new[] { "DRAGOON FUOCO 0,7", "DRAGOON FULMINE 1,7", "DRAGOON GHIACCIO 2,7", "DRAGOON TERRA 3,7" }, Units(boss));
		Assert.Equal(0, Shielded(boss));
		// The squad places no more units, marches one cell a turn, and its earth spell shields one dragoon a turn.
		NextTurn();
		Assert.Equal(new[] { "DRAGOON FUOCO 0,6", "DRAGOON FULMINE 1,6", "DRAGOON GHIACCIO 2,6", "DRAGOON TERRA 3,6" }, Units(boss));
		Assert.Equal(1, Shielded(boss));
		NextTurn();
		Assert.Equal(2, Shielded(boss));
		Assert.Equal(4, boss.GetPedineInCampo().Count);
	}

	[Fact]
	public void ThePerfectSwampBringsOneSeepitATurn()
	{
		SummonerScript boss = BossFight<AiBossFightPerfectSwamp>(6);
		Assert.Empty(boss.GetPedineInCampo());
		NextTurn();
		Assert.Equal(Breed.SEEPIT, Assert.Single(boss.GetPedineInCampo()).info.breed);
		NextTurn();
		Assert.Equal(2, boss.GetPedineInCampo().Count);
		Assert.All(boss.GetPedineInCampo(), p => Assert.Equal(Breed.SEEPIT, p.info.breed));
	}

	[Fact]
	public void TheRavenRitualHoldsItsCornersWithItsStavesAndShieldsOneRavenATurn()
	{
		SummonerScript boss = BossFight<AiBossFightRavenRitual>(7);
		Assert.Equal(new[] { "RAVEN TERRA 0,7", "RAVEN TERRA 3,7", "RAVEN TERRA 0,4", "RAVEN TERRA 3,4" }, Units(boss));
		Assert.All(boss.GetPedineInCampo(), p => Assert.NotNull(((RavenIntegration)p).staff));
		Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<RavenStaffController>().Length);

		// The ravens stay; each turn one more has a shield, and the boss deck's goblin comes.
		NextTurn();
		Assert.Equal(1, Shielded(boss));
		Assert.Equal(Breed.GOBLIN, boss.GetPedineInCampo().Last().info.breed);
		NextTurn();
		Assert.Equal(2, Shielded(boss));
		Assert.Equal(new[] { "RAVEN TERRA 0,7", "RAVEN TERRA 3,7", "RAVEN TERRA 0,4", "RAVEN TERRA 3,4" }, Units(boss).Take(4));
	}
}
