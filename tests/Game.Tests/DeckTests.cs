/*
 * The tests seed an army, runes and a summoner on the server, boot to Home and drive Deck_Scene
 * mostly through Play's tap and show commands. They check the screen dump's "text"/"button" lines,
 * DeckManager's in-memory state and the army_info in PlayerPrefs. Some tests call DeckManager
 * directly to probe the evolution and level rules. Restart quits and boots again, so values read
 * after it must have survived a fresh start.
 */
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using SmartLocalization;
using UnityEngine;
using Xunit;

// The army and the deck (Deck_Scene), the summoner's choice and level, through the start's --play commands.
public class DeckTests : GameTest
{
	DeckManager deck { get { return DeckManager.Instance; } }

	// Mars with 90 xp (10 short of level 2); in the deck a Goblin with the 2 copies and 2 fire runes of its evolution,
	// a Familiar with none, a Golem at its top level with 3 spare copies, an Oni; out of it a new Whisper (1 copy).
	static Dictionary<string, string> Army()
	{
		PedineInfoWrapper army = new PedineInfoWrapper();
		army.storedArmyList.AddRange(new[] { Unit(1, 2, 0, 0), Unit(2, 0, 0, 1), Unit(3, 3, 2, 2), Unit(4, 0, 0, 3), Unit(9, 1, 0, -1) });
		// rune_info holds 2 of rune id 1. The tests treat these as the fire runes: the Goblin's
		// evolution spends them (FUOCO goes to 0), while the refused Whisper evolution leaves 2.
		return new Dictionary<string, string> { { "army_info", army.ToJSON() }, { "rune_info", "{\"storedRuneList\":[{\"id\":1,\"n\":2}]}" },
			{ "summoner_info", new StoredSummonerInfo { id = 1, xp = 90, nome = "" }.ToJSON() } };
	}

	static StoredArmyInfo Unit(int id, int copies, int level, int slot)
	{
		// A negative slot means out of the deck (d false, dp -1) and flags the unit as new (nw).
		// For example, Unit(9, 1, 0, -1) is the Whisper in the army only, with its New badge.
		return new StoredArmyInfo { id = id, num = copies, lv = level, d = slot >= 0, dp = slot, nw = slot < 0 };
	}

	// The seeded player boots to Home and taps the deck button.
	string OpenDeck()
	{
		SavedOnServer(Army());
		Assert.Equal("Home_Scene", Boot());
		// Before the deck is opened, the Home deck button carries the "!" notification, presumably
		// because the Goblin is ready to evolve.
		Assert.Contains("text Canvas/Deck/Notification: !", Play("show"));
		// The tap's output (which names the scene change) is joined with a full show dump, so
		// callers can search both at once.
		return Play("tap Canvas/Deck") + Play("show");
	}

	static StoredArmyInfo Saved(int id)
	{
		// Reads what the game wrote to PlayerPrefs, not the in-memory DeckManager. Find gives null
		// if the id is absent.
		return new PedineInfoWrapper().FromJSON(PlayerPrefs.GetString("army_info")).storedArmyList.Find(x => x.id == id);
	}

	void Restart()
	{
		Host.Quit();
		EngineLoop.Reset();
		// The boot after Quit and EngineLoop.Reset must land on Home again. The values asserted
		// after Restart therefore come from saved data.
		Assert.Equal("Home_Scene", Boot());
	}

	[Fact]
	public void TheDeckListsTheArmyAndATapShowsAUnitsDetails()
	{
		string screen = OpenDeck();
		Assert.Contains("scene: Deck_Scene", screen);
		foreach (string box in new[] { "Deck/Goblin_FUOCO", "Deck/Familiar_GHIACCIO", "Deck/Golem_TERRA", "Deck/Oni_FUOCO", "Army/Whisper_LUCE" })
			Assert.Contains("button Canvas/" + box + "\n", screen.Replace("\r", ""));
		// The Goblin has its 2 copies and 2 fire runes, so it shows EvolveReady. The Familiar,
		// with no copies, must not.
		Assert.Contains("text Canvas/Deck/Goblin_FUOCO/EvolveReady: Evolve", screen);
		Assert.DoesNotContain("Familiar_GHIACCIO/EvolveReady", screen);
		Assert.Contains("text Canvas/Army/Whisper_LUCE/New: New", screen);

		Play("tap Canvas/Army/Whisper_LUCE");
		screen = Play("show");
		Assert.Contains("text Canvas/ArmyPopup/Name: WHISPER", screen);
		// The Whisper owns 1 of the 2 copies its first evolution needs.
		Assert.Contains("text Canvas/ArmyPopup/Upgrade/Cards: 1/2", screen);
		Assert.Contains("text Canvas/ArmyPopup/Rune/Name: Light rune", screen);
		Assert.Contains("text Canvas/ArmyPopup/ClassTitle: ATTACK", screen);
		// Seen: the badge goes, and stays gone.
		Assert.DoesNotContain("Whisper_LUCE/New", screen);
		Assert.False(Saved(9).nw);

		// The Oni's special rows, the attack it gains (attack 4 x 1.5) before the life it takes (life 6 x 0.5).
		Play("tap Canvas/ArmyPopup/Close");
		screen = Play("tap Canvas/Deck/Oni_FUOCO") + Play("show");
		Assert.Equal(new[] { "6", "3", "1" }, System.Text.RegularExpressions.Regex.Matches(screen, @"ArmyPopup/Powers/Power\(Clone\)/Value: (\S+)").Select(m => m.Groups[1].Value));
	}

	[Fact]
	public void AUnitWithoutItsCopiesIsRefusedOneWithThemEvolvesAndItsXpShowsTheLevelUp()
	{
		OpenDeck();
		Play("tap Canvas/Deck/Familiar_GHIACCIO");
		Play("tap Canvas/ArmyPopup/Upgrade/Evolve");
		// The Familiar has no copies, so the refusal message comes and its level stays 0.
		Assert.Equal(LanguageManager.Instance.GetTextValue("NOTIFICATION_EVOLUTION_MISSING"), LastMessage);
		Assert.Equal(0, deck.GetArmyByCharacterId(2).level);
		Play("tap Canvas/ArmyPopup/Close");

		Play("tap Canvas/Deck/Goblin_FUOCO");
		Play("tap Canvas/ArmyPopup/Upgrade/Evolve");
		string screen = Play("show");
		Assert.Contains("text Canvas/EvolvePopup/Level: 2", screen);
		// The evolution gives 20 xp: 90 + 20 = 110, which passes the level-1 cap of 100 (the table
		// at the end maps 100 to level 1 and 101 to level 2), so the summoner level-up popup shows
		// 2.
		Assert.Contains("text Canvas/EvolvePopup/Group/XpPlus: +20", screen);
		Assert.Contains("text Canvas/PopupSummoner/LevelUp/Level: 2", screen);
		PedinaInfo goblin = deck.GetArmyByCharacterId(1);
		// Level 0 to 1, with its 2 copies spent (0 left) and, next, its 2 fire runes spent.
		Assert.Equal(new[] { 1, 4, 6, 0 }, new[] { goblin.level, goblin.currentAttackPoint, goblin.currentLifePoint, goblin.numOfSameCard });
		Assert.Equal(0, deck.GetRuneCloneByElement(Element.FUOCO).numOfRuneOwned);
		Assert.Equal(2, deck.summonerLevel);

		Play("tap Canvas/EvolvePopup/Close");
		Assert.Contains("text Canvas/ArmyPopup/Level: LEVEL 2", Play("show"));
		// The wait lets the changes be sent before Restart. The reboot must then still see level 1
		// and 110 xp.
		Play("wait 4");
		Restart();
		Assert.Equal(1, deck.GetArmyByCharacterId(1).level);
		Assert.Equal(110, deck.GetSelectedSummoner().summonerXp);
	}

	// Close while the evolution plays skips to its reveal: the new level and the evolved unit come at once.
	[Fact]
	public void CloseDuringTheEvolutionSkipsToItsReveal()
	{
		OpenDeck();
		Play("tap Canvas/Deck/Goblin_FUOCO");
		DeckArmateViewController info = UnityEngine.Object.FindObjectOfType<DeckArmateViewController>();
		info.evolveButton.onClick.Invoke();
		DeckArmateEvolveViewController evolve = info.popupArmateEvolution;
		Assert.True(EngineLoop.RunUntil(() => evolve.gameObject.activeSelf, 60));
		evolve.transform.Find("Close").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		// Waits up to 10 steps for the reveal: level text "2", the rune hidden and the particles
		// shown at once.
		Assert.True(EngineLoop.RunUntil(() => evolve.characterLevel.text == "2" && !evolve.runa.activeSelf && evolve.particles.activeSelf, 10));
		Play("tap Canvas/EvolvePopup/Close");
		Assert.Contains("text Canvas/ArmyPopup/Level: LEVEL 2", Play("show"));
	}

	[Fact]
	public void SellingATopLevelUnitsSpareCopiesGivesTheirCoins()
	{
		OpenDeck();
		int coins = EconomyManager.Instance.GetSoftMoney();
		Play("tap Canvas/Deck/Golem_TERRA");
		// The Golem is at its top level, and its 3 spare copies are offered for 30.
		Assert.Contains("text Canvas/ArmyPopup/Sale/Value: 30", Play("show"));
		Play("tap Canvas/ArmyPopup/Sale/Sell");
		string screen = Play("show");
		Assert.Contains("text NotificationManager/NotificationCanvas/Reward/Amount: +30", screen);
		Assert.Contains("text Canvas/UserInfoPanel/SoftMoney: " + (coins + 30), screen);
		Assert.Contains("text Canvas/Deck/Golem_TERRA/Evolution/Copies: 0", screen);
		// The sale empties the copies in the locally saved army too.
		Assert.Equal(0, Saved(3).num);
	}

	[Fact]
	public void OfflineTheDeckNeitherEvolvesNorSells()
	{
		// The server is off, so the same army goes straight into PlayerPrefs for the offline boot
		// to read.
		foreach (KeyValuePair<string, string> saved in Army()) PlayerPrefs.SetString(saved.Key, saved.Value);
		PlayerPrefs.Save();
		PlayFabServer.offline = true;
		Assert.Null(Boot());
		Play("tap IntroCanvas/OfflineMenu/GoOfflineGame");
		// In the show dump, " (off)" follows a button that cannot be pressed.
		Assert.Contains("button Canvas/ArmyPopup/Sale/Sell (off)", Play("tap Canvas/Deck/Golem_TERRA") + Play("show"));
		Play("tap Canvas/ArmyPopup/Close");
		Assert.Contains("button Canvas/ArmyPopup/Upgrade/Evolve (off)", Play("tap Canvas/Deck/Goblin_FUOCO") + Play("show"));
	}

	[Fact]
	public void RemovingAUnitFreesItsSlotAndTheNextMatchsDeckFollows()
	{
		OpenDeck();
		Play("tap Canvas/Deck/Oni_FUOCO");
		Play("tap Canvas/ArmyPopup/Remove");
		string screen = Play("show");
		Assert.Contains("button Canvas/Army/Oni_FUOCO", screen);
		Assert.DoesNotContain("Canvas/Deck/Oni_FUOCO", screen);
		// A removed unit goes back to dp -1, the same mark Unit uses for a unit out of the deck.
		Assert.Equal(-1, Saved(4).dp);

		Play("tap Canvas/Home");
		Play("tap Canvas/TrainingWidget");
		// Sorting by the Breed values makes the check independent of the hand's order. The
		// expected array is therefore written in Breed's value order.
		Assert.Equal(new[] { Breed.GOBLIN, Breed.GOLEM, Breed.FAMILIAR }, GameManager.Instance.leftSS.deck.slotManager.GetCartePedina().Select(c => c.info.breed).OrderBy(b => b));
	}

	[Fact]
	public void ATappedHandCardShowsItsUnitsPopup()
	{
		OpenDeck();
		Play("tap Canvas/Home");
		Play("tap Canvas/TrainingWidget");
		// The popup is compared with hand card [0], so "card 1" is taken as the first card in the
		// hand.
		string screen = Play("tap card 1") + Play("show");
		Assert.Contains("text Canvas/PopupPedina/Popup/Name: " + GameManager.Instance.leftSS.deck.slotManager.GetCartePedina()[0].info.nome, screen);
		Assert.DoesNotContain("PopupPedina", Play("tap Canvas/PopupPedina/Background") + Play("show"));
	}

	[Fact]
	public void AnotherSummonerFromTheTopBarLeadsTheNextMatchAndSurvivesARestart()
	{
		OpenDeck();
		Play("tap Canvas/UserInfoPanel/Summoner");
		// The saved summoner id 1 shows as MARS.
		Assert.Contains("text Canvas/PopupSummoner/Summoner/Name: MARS", Play("show"));
		Assert.Contains("scene: SummonerSelection_Scene", Play("tap Canvas/PopupSummoner/Summoner/Change"));
		Play("tap Canvas/Summoner_2");
		Assert.Contains("scene: Deck_Scene", Play("tap Canvas/Select"));
		Play("tap Canvas/Home");
		Play("tap Canvas/TrainingWidget");
		Assert.Equal("Mirai", GameManager.Instance.leftSS.summonerName);

		Restart();
		Assert.Equal("Mirai", deck.GetSelectedSummoner().nomeSummoner);
		// After the switch the selected summoner still reports 90 xp.
		Assert.Equal(90, deck.GetSelectedSummoner().summonerXp);
	}

	[Fact]
	public void ASummonerChangedAndChangedBackIsSentBack()
	{
		OpenDeck();
		// Changes to summoner 2 and back to 1. After the wait and the restart, Mars must come
		// back, so the last change is the one that stays saved.
		foreach (int summoner in new[] { 2, 1 })
		{
			Play("tap Canvas/UserInfoPanel/Summoner");
			Play("tap Canvas/PopupSummoner/Summoner/Change");
			Play("tap Canvas/Summoner_" + summoner);
			Play("tap Canvas/Select");
		}
		Play("wait 4");
		Restart();
		Assert.Equal("Mars", deck.GetSelectedSummoner().nomeSummoner);
	}

	[Fact]
	public void EvolutionNeedsTheCopiesAndTheRunesOfItsStepAndEndsAtTheTopLevel()
	{
		OpenDeck();
		PedinaInfo whisper = deck.GetArmyByCharacterId(9);
		// Copies are raised in memory only. With no light runes the Whisper must still be refused.
		whisper.numOfSameCard = 2;
		Assert.False(deck.isArmyReadyForEvolution(whisper), "copies without light runes");
		Assert.False(deck.isArmyReadyForEvolution(deck.GetArmyByCharacterId(4)), "fire runes without copies");
		Assert.False(deck.isArmyReadyForEvolution(deck.GetArmyByCharacterId(3)), "the top level, with copies");
		Assert.True(deck.isArmyReadyForEvolution(deck.GetArmyByCharacterId(1)));

		// EvolveArmy is called on a unit that is not ready. Its level, its copies and the fire
		// runes must all stay unchanged.
		deck.EvolveArmy(whisper);
		Assert.Equal(new[] { 0, 2 }, new[] { whisper.level, whisper.numOfSameCard });
		Assert.Equal(2, deck.GetRuneCloneByElement(Element.FUOCO).numOfRuneOwned);
	}

	[Fact]
	public void TheSummonerLevelFollowsTheTableAndOnlyXpPastACapRaisesALevelUp()
	{
		OpenDeck();
		// Each xp value maps to a level: 0 and 100 give level 1, 101 gives 2, 600 and 5000 give 3.
		// So 100 is still level 1's cap, and nothing above 5000 goes past level 3.
		Assert.Equal(new[] { 1, 1, 2, 3, 3 }, new[] { 0, 100, 101, 600, 5000 }.Select(xp => deck.GetSummunerLevelByExp(xp)));
		Assert.Equal(200, deck.GetSummonerLevelGap(2));
		Assert.Equal(35, deck.GetSummoneHealtForLevel(2));

		int levelUps = 0;
		System.Action counted = () => levelUps++;
		// SummonerLevelUp is static, so the counter is removed again before the asserts, or it
		// would keep counting in later tests.
		DeckManager.SummonerLevelUp += counted;
		deck.GetSelectedSummoner().summonerXp = 0;
		// From 0 xp the evolution's 20 stays under the cap of 100. The summoner stays level 1 and
		// no level-up event fires.
		deck.EvolveArmy(deck.GetArmyByCharacterId(1));
		DeckManager.SummonerLevelUp -= counted;
		Assert.Equal(new[] { 20, 1, 0 }, new[] { deck.GetSelectedSummoner().summonerXp, deck.summonerLevel, levelUps });
		Assert.False(deck.MaxSummonerLevelHarned());
		deck.GetSelectedSummoner().summonerXp = 601;
		// 20 xp is not the top, 601 is.
		Assert.True(deck.MaxSummonerLevelHarned());
	}
}
