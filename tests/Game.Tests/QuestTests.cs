using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The story map on Home, the quest matches (a wave match, a boss fight), their rewards and the quest editor's checks.
public class QuestTests : GameTest
{
	// A player with a summoner on Home, with this quest progress saved on the device.
	static void AtHome(params StoredQuestInfo[] progress)
	{
		SavedOnServer(new Dictionary<string, string> { { "summoner_info", Summoner(1) } });
		StoredQuestInfoWrapper saved = new StoredQuestInfoWrapper();
		saved.listOfStoredQuest.AddRange(progress);
		PlayerPrefs.SetString("quest_info", saved.ToJSON());
		Assert.Equal("Home_Scene", Boot());
	}

	// A quest over, its award taken that many hours ago.
	static StoredQuestInfo Done(int id, int matches, double hoursAgo)
	{
		return new StoredQuestInfo { id = id, indx = matches, aW = true, d = DateTime.UtcNow.AddHours(-hoursAgo).ToString() };
	}

	static MapDot Node(string name) { return GameObject.Find(name).GetComponent<MapDot>(); }

	// The first quest's panel and its Play.
	static void PlayQuest1()
	{
		Play("tap Canvas/Map/Content/quest 1");
		Play("tap Canvas/QuestPanel/Panel/Play");
		Assert.Equal(MatchManager.matchScene, ActiveScene);
	}

	// The enemy summoner falls; the result screen's exit leads back to Home.
	static void WinAndExit()
	{
		SummonerScript enemy = GameManager.Instance.rightSS;
		if (enemy.HasShield()) enemy.RemoveShield();
		enemy.BeAttacked(1000);
		Assert.True(EngineLoop.RunUntil(() => EndGameManger.Instance.winPanel.activeSelf, 600));
		Play("tap Canvas/Win/Exit");
		Assert.Equal("Home_Scene", ActiveScene);
	}

	static int[] Units(SummonerScript side) { return side.GetPedineInCampo().Select(p => p.info.customId).OrderBy(i => i).ToArray(); }

	[Fact]
	public void TheFirstNodeOpensItsQuestPanelAndTheNextIsLocked()
	{
		AtHome();
		Assert.Equal(MapDot.DotStatus.UNLOCKED, Node("quest 1").status);
		Assert.Equal(MapDot.DotStatus.LOCKED, Node("quest 2").status);
		Assert.Equal(MapDot.DotStatus.LOCKED, Node("side quest 1001").status);
		Assert.DoesNotContain("QuestPanel", Play("tap Canvas/Map/Content/quest 2") + Play("show"));

		string screen = Play("tap Canvas/Map/Content/quest 1") + Play("show");
		Assert.Equal("Home_Scene", ActiveScene);
		Assert.Contains("Match(Clone)/matchName: First fight\n", screen.Replace("\r", ""));
		// The wave match offers its dropOrde.
		Assert.Contains("Match(Clone)/matchName: The waves", screen);
		Assert.Contains("Match(Clone)/softMoneyValueText: 80", screen);
		Assert.Contains("Match(Clone)/matchName: Golemite", screen);
		Assert.Contains("text Canvas/QuestPanel/Panel/Runes: 2", screen);
		Assert.Contains("button Canvas/QuestPanel/Panel/Play", screen);

		// The map shown again: still one graphic and one tap a node.
		GameObject map = GameObject.Find("Map");
		map.SetActive(false);
		map.SetActive(true);
		int shown = 0;
		Action<QuestElement, string> count = (q, d) => shown++;
		QuestManager.QuestShown += count;
		Play("tap Canvas/Map/Content/quest 1");
		QuestManager.QuestShown -= count;
		Assert.Equal(1, shown);
		Assert.Equal(1, Node("quest 1").transform.childCount);
	}

	[Fact]
	public void AWonQuestMatchStandsItsWallsRecordsItsProgressAndPaysItsReward()
	{
		AtHome();
		int soft = EconomyManager.Instance.GetSoftMoney(), hard = EconomyManager.Instance.GetHardMoney();
		PlayQuest1();
		Assert.Contains("text Canvas/RightName: First fight", Play("show"));
		Assert.IsType<WallCommon>(BoardManager.Instance.getWP(new Coordinate(0, 4)).getCharacter());
		Assert.Equal(new[] { 1, 2 }, MatchManager.Instance.GetMatchInfo().droppedEnemyDeck.deck.Select(p => p.characterId));

		WinAndExit();
		string screen = Play("show");
		Assert.Contains("text Canvas/QuestReward/Win/SoftMoney/Dropped: 60", screen);
		Assert.Contains("text Canvas/QuestReward/Win/HardMoney/Dropped: 2", screen);
		Assert.DoesNotContain("Canvas/Reward/Win", screen);
		Assert.Equal(soft + 60, EconomyManager.Instance.GetSoftMoney());
		Assert.Equal(hard + 2, EconomyManager.Instance.GetHardMoney());
		Assert.Equal(1, QuestManager.Instance.GetQuestInfoById(1).latestMatchIndex);

		// The quest's panel: the wave match is next.
		Play("tap Canvas/Map/Content/quest 1");
		QuestBoxMatchPrefab next = UnityEngine.Object.FindObjectsOfType<QuestBoxMatchPrefab>().Single(b => b.boxStatus == QuestBoxMatchPrefab.Status.NEXT_TO_PLAY);
		Assert.Equal(2, next.currentMatch.idMatch);
	}

	[Fact]
	public void AWaveMatchBringsItsWavesInTurnWithASupportWhileAWaveStands()
	{
		AtHome(new StoredQuestInfo { id = 1, indx = 1 });
		PlayQuest1();
		SummonerScript enemy = GameManager.Instance.rightSS;
		Assert.IsType<AIQuestOrde>(AISummoner.Instance);
		Assert.Empty(enemy.GetPedineInCampo());

		// Wave 1: its main unit, not its support; the summoner is shielded.
		Assert.Contains("text Canvas/Waves: 1/2 waves", Play("tap Canvas/FaseButton") + Play("show"));
		Assert.Equal(new[] { 1 }, Units(enemy));
		Assert.True(enemy.HasShield());
		// The wave stands: its support joins, and a lost shield comes back.
		enemy.RemoveShield();
		Play("tap Canvas/FaseButton");
		Assert.Equal(new[] { 1, 2 }, Units(enemy));
		Assert.True(enemy.HasShield());
		// Its main unit down: the last wave comes, without a new shield.
		PedinaCommon first = enemy.GetPedineInCampo().First(p => p.info.customId == 1);
		first.PreDeath();
		Assert.True(EngineLoop.RunUntil(() => first == null, 300));
		enemy.RemoveShield();
		Assert.Contains("text Canvas/Waves: 2/2 waves", Play("tap Canvas/FaseButton") + Play("show"));
		Assert.Contains(3, Units(enemy));
		Assert.False(enemy.HasShield());

		WinAndExit();
		Assert.Equal(2, QuestManager.Instance.GetQuestInfoById(1).latestMatchIndex);
	}

	[Fact]
	public void TheBossFightPlaysItsBossAndItsWinEndsTheQuestWithItsAwardWhileTheNextNodeWaits()
	{
		AtHome(new StoredQuestInfo { id = 1, indx = 2 });
		int fireRunes = DeckManager.Instance.GetRuneCloneByElement(Element.FUOCO).numOfRuneOwned;
		PlayQuest1();
		Assert.IsType<AIBossFightGolemite>(AISummoner.Instance);
		// At its easiest the boss keeps one of its three golems, at the first lane's edge.
		PedinaCommon golem = Assert.Single(GameManager.Instance.rightSS.GetPedineInCampo());
		Assert.Equal(Breed.GOLEM, golem.info.breed);
		Assert.Contains(golem.info.element, new[] { Element.FULMINE, Element.FUOCO, Element.GHIACCIO });
		Assert.Equal(new Coordinate(1, 7), golem.GetCurrentWP().coordinate);
		Assert.Equal(new[] { 1, 2 }, QuestBossFightElement.PrepareEnemyDeck(new DeckEnemy(new List<PedinaInfo> { golem.info, PedinaInfo.Clone(golem.info) })).deck.Select(p => p.customId));

		int chests = GameUtility.chest.notFreeChestList.Count;
		WinAndExit();
		Assert.True(QuestManager.Instance.GetQuestInfoById(1).awardEarned);
		Assert.Equal(fireRunes + 2, DeckManager.Instance.GetRuneCloneByElement(Element.FUOCO).numOfRuneOwned);
		// The match's chest and the quest's.
		Assert.Equal(chests + 2, GameUtility.chest.notFreeChestList.Count);
		Assert.Equal(MapDot.DotStatus.COMPLETED, Node("quest 1").status);
		Assert.Equal(MapDot.DotStatus.WAITING, Node("quest 2").status);
		string screen = Play("tap Canvas/Map/Content/quest 2") + Play("show");
		Assert.Matches(@"quest 2/Dot\(Clone\)/waitingTime: 23h 5\dm", screen);
		Assert.Matches(@"text Canvas/QuestPanel/Panel/Timer: 23h 5\dm", screen);
		Assert.DoesNotContain("Panel/Play", screen);
	}

	[Fact]
	public void ANodeWaitsItsHoursAfterItsFatherAndAReplayableNodeResetsOnceItsWaitIsOver()
	{
		// Quest 1 over 2 hours ago: quest 2 waits; the side quest, seen for the first time, starts its wait now.
		AtHome(Done(1, 3, 2));
		Assert.Equal(MapDot.DotStatus.WAITING, Node("quest 2").status);
		Assert.Equal(MapDot.DotStatus.WAITING, Node("side quest 1001").status);
		DateTime sideDate;
		Assert.True(DateTime.TryParse(QuestManager.Instance.GetQuestInfoById(1001).data, out sideDate));
		Assert.True((DateTime.UtcNow - sideDate).TotalMinutes < 5);

		// A day later: quest 2 is open; the side quest, played and awarded, is put back to its first match.
		Host.Quit();
		EngineLoop.Reset();
		AtHome(Done(1, 3, 25), Done(1001, 1, 25));
		Assert.Equal(MapDot.DotStatus.UNLOCKED, Node("quest 2").status);
		Assert.Equal(MapDot.DotStatus.UNLOCKED, Node("side quest 1001").status);
		QuestElement side = QuestManager.Instance.GetQuestInfoById(1001);
		Assert.False(side.awardEarned);
		Assert.Equal(0, side.latestMatchIndex);
		Assert.Contains("button Canvas/QuestPanel/Panel/Play", Play("tap Canvas/Map/Content/side quest 1001") + Play("show"));
	}

	[Fact]
	public void TheEditorsCheckFindsTheShippedQuestsSoundAndNamesABrokenOne()
	{
		AtHome();
		ScenesManager.Instance.LoadlLevel(QuestScene.editorScene);
		Assert.True(EngineLoop.RunUntil(() => ActiveScene == QuestScene.editorScene, 60));
		Play("tap Canvas/Menu/Matches");
		QuestSetterController editor = UnityEngine.Object.FindObjectOfType<QuestSetterController>();
		editor.SetQuestMatchToModify(Resources.Load<QuestMatchElement>("QuestMatch/Match1"));
		Assert.False(editor.getQuestMatchGenerator.gameObject.activeSelf);
		Assert.True(editor.createQuestMatchGeneratorNormal.gameObject.activeSelf);
		Play("tap Canvas/NormalMatch/Back");

		List<string> errors = new List<string>();
		Application.LogCallback log = (message, stack, type) => { if (type == LogType.Error) errors.Add(message); };
		string shipped = Resources.folder, copy = Path.Combine(EngineLoop.persistentDataPath, "Resources");
		Application.logMessageReceived += log;
		try
		{
			Play("tap Canvas/Menu/CheckIntegrity");
			Assert.Empty(errors);
			Assert.Equal("Nessun errore riscontrato", LastMessage);

			// The shipped quests with one more file: a quest without matches, a match with a pawn of level 0, a quest
			// that reuses quest 1's first match.
			foreach (string[] broken in new[] {
				new[] { "Quests/Quest9", "{\"idQuest\":9,\"questImage\":\"Quests/Quest9\"}", "Quest id 9 ha un valore null o non pertinente nel parametro 'listOfMatchId' " },
				new[] { "QuestMatch/Match0", "{\"idMatch\":0,\"matchType\":\"ELEMENT\",\"deck\":{\"pedine\":[{\"id\":1}]}}", "Match id 0 ha un valore null nel parametro 'nelle pedine' " },
				new[] { "Quests/Quest8", "{\"idQuest\":8,\"listOfMatchId\":[1],\"questImage\":\"Quests/Quest8\"}", "Trovato un match con ID 1 nella quest 8" } })
			{
				if (Directory.Exists(copy)) Directory.Delete(copy, true);
				foreach (string dir in new[] { "Quests", "QuestMatch", "BossFight" })
				{
					Directory.CreateDirectory(Path.Combine(copy, dir));
					foreach (string file in Directory.GetFiles(Path.Combine(shipped, dir))) File.Copy(file, Path.Combine(copy, dir, Path.GetFileName(file)));
				}
				File.WriteAllText(Path.Combine(copy, broken[0] + ".json"), broken[1]);
				Resources.folder = copy;
				errors.Clear();
				Play("tap Canvas/Menu/CheckIntegrity");
				Assert.Equal(broken[2], errors[0]);
				Assert.Equal("Riscontrati Errori guarda la console ", LastMessage);
			}
			Assert.Equal(2, errors.Count);
		}
		finally
		{
			Application.logMessageReceived -= log;
			Resources.folder = shipped;
		}
	}

	[Fact]
	public void TheStartOpensTheEditorWhoseMatchListOpensAMatchInItsPanelAndWhoseStringCheckNamesAMissingKey()
	{
		Assert.Equal(QuestScene.editorScene, Boot(QuestScene.editorScene));
		Assert.Contains("button Canvas/Menu/CheckStrings", Play("show"));

		// The list has each shipped match; the wave match picked opens in its panel with its waves.
		Play("tap Canvas/Menu/Matches");
		string list = (Play("tap Canvas/MatchList/dropDownMatches") + Play("show")).Replace("\r", "");
		List<QuestMatchElement> matches = Resources.LoadAll<QuestMatchElement>("QuestMatch").OrderBy(m => m.idMatch).ToList();
		foreach (QuestMatchElement m in matches) Assert.Contains(": " + m.idMatch + " " + m.matchType + "\n", list);
		int wave = matches.FindIndex(m => m.matchType == QuestMatchElement.Type.ORDE);
		Play("tap Canvas/MatchList/dropDownMatches/Dropdown List/Item " + wave);
		string panel = Play("tap Canvas/MatchList/Modify") + Play("show");
		QuestMatchPedina last = matches[wave].deck.pedine.Last();
		Assert.Contains("text Canvas/OrdeMatch/idMAtchQuest: " + matches[wave].idMatch, panel);
		Assert.Contains("OrdataDropdown/Label: " + last.ordataNum, panel);
		Assert.Contains("panelPosition/" + last.spawnPosition.x + "_" + last.spawnPosition.y + " on", panel);
		Assert.DoesNotContain("Canvas/MatchList", panel);
		Assert.Contains("button Canvas/Menu/Matches", Play("tap Canvas/OrdeMatch/Back") + Play("show"));

		// The log: the errors, and the messages the notification shows.
		List<string> logged = new List<string>();
		Application.LogCallback log = (message, stack, type) => logged.Add(type == LogType.Error ? "error " + message : message);
		string shipped = Resources.folder, copy = Path.Combine(EngineLoop.persistentDataPath, "Resources");
		Application.logMessageReceived += log;
		try
		{
			Play("tap Canvas/Menu/CheckStrings");
			Assert.Equal(new[] { "Message: Nessun errore riscontrato" }, logged);
			// The shipped matches and boss fights with a match whose keys the language file lacks.
			foreach (string dir in new[] { "QuestMatch", "BossFight" })
			{
				Directory.CreateDirectory(Path.Combine(copy, dir));
				foreach (string file in Directory.GetFiles(Path.Combine(shipped, dir))) File.Copy(file, Path.Combine(copy, dir, Path.GetFileName(file)));
			}
			File.WriteAllText(Path.Combine(copy, "QuestMatch", "Match99.json"), "{\"idMatch\":99,\"matchType\":\"NORMAL\"}");
			Resources.folder = copy;
			logged.Clear();
			Play("tap Canvas/Menu/CheckStrings");
			Assert.Equal("error Il match con id 99 non ha la chiave per la localizzazione", logged[0]);
			Assert.Equal("Message: Riscontrati Errori guarda la console ", logged.Last());
		}
		finally
		{
			Application.logMessageReceived -= log;
			Resources.folder = shipped;
		}
	}
}
