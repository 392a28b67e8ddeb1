using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Home's chests: the slots, their timers and speed-up, the free chest and the reveal.
public class ChestTests : GameTest
{
	// A player past the tutorial, with the two free chests every player has and these arena chests (their timers started at that date, or not), on Home.
	static void Home(int arenaChests, string opened = "")
	{
		string chests = "{\"ctype\":1,\"data\":\"\"},{\"ctype\":1,\"data\":\"\"}";
		for (int i = 0; i < arenaChests; i++) chests += ",{\"arena\":1,\"data\":\"" + opened + "\",\"ctype\":7}";
		SavedOnServer(new Dictionary<string, string> { { "summoner_info", Summoner(1) }, { "tutorial_info", "1" },
			{ "chest_infos", "{\"rewardProgress\":0,\"chestList\":[" + chests + "]}" } });
		Assert.Equal("Home_Scene", Boot());
	}

	static int Owned(string key, string list)
	{
		string saved = PlayerPrefs.GetString(key);
		return saved == "" ? 0 : Newtonsoft.Json.Linq.JObject.Parse(saved)[list].Sum(x => (int)x[key == "army_info" ? "num" : "n"]);
	}

	// Taps through the reveal until the popup closes.
	static void Reveal()
	{
		for (int i = 0; i < 20 && Play("show").Contains("button Canvas/PopupOpenChest"); i++) Play("tap Canvas/PopupOpenChest");
	}

	[Fact]
	public void AWonMatchsChestTakesASlotAndOpensWhenItsTimerEnds()
	{
		Home(0);
		Play("tap Canvas/TrainingWidget");
		GameManager.Instance.finePartita(1);
		Play("tap Canvas/Win/Exit");
		Play("wait 3");
		Assert.Equal(ChestType.ARENA_CHEST_STANDARD, GameUtility.chest.notFreeChestList.Single().ctype);

		Play("tap Canvas/Chests/Slot0");
		Play("tap Canvas/PopupSpeedUp/Open");
		Assert.Contains("Slot0/buttonSpeedUp/timerText", Play("show"));
		Play("wait 11");
		Assert.Contains("Slot0/buttonReady/textReady", Play("show"));
	}

	[Fact]
	public void ARestartsRevealOnHomeCountsDownToItsEndAndGivesWhatItListed()
	{
		// Home is the run's first scene: no match has set the units' element tints; the chest's timer ended meanwhile.
		CardUtil.elementsSaturation = null;
		Home(1, System.DateTime.Now.AddMinutes(-1).ToString());
		int cards = Owned("army_info", "storedArmyList"), runes = Owned("rune_info", "storedRuneList");
		Play("tap Canvas/Chests/Slot0");
		int left = int.Parse(Regex.Match(Play("show"), @"PopupOpenChest/textNumOfCard: (\d+)").Groups[1].Value), listedCards = 0, listedRunes = 0;
		for (; left > 0; left--)
		{
			Play("tap Canvas/PopupOpenChest");
			string screen = Play("show");
			Assert.Contains("text Canvas/PopupOpenChest/textNumOfCard: " + (left - 1) + "\n", screen.Replace("\r", ""));
			Match copies = Regex.Match(screen, @"cardObject/textMultiplier: x(\d+)");
			if (!screen.Contains("cardObject/cardName")) listedRunes++;
			else listedCards += copies.Success ? int.Parse(copies.Groups[1].Value) : 1;
		}
		Play("tap Canvas/PopupOpenChest");
		Assert.DoesNotContain("button Canvas/PopupOpenChest", Play("show"));
		Assert.Equal((cards + listedCards, runes + listedRunes), (Owned("army_info", "storedArmyList"), Owned("rune_info", "storedRuneList")));
		// The arena 1 table: 6 commons and a rare, 2 runes; the slot is freed.
		Assert.Equal((7, 2), (listedCards, listedRunes));
		Assert.Empty(GameUtility.chest.notFreeChestList);
	}

	[Fact]
	public void SpeedingUpCostsItsGemsOrIsRefusedWithoutThem()
	{
		Home(2);
		Play("tap Canvas/Chests/Slot0");
		Play("tap Canvas/PopupSpeedUp/Open");
		Play("tap Canvas/Chests/Slot1");
		Play("tap Canvas/PopupSpeedUp/SpeedUp");
		Assert.Equal("Not enough gems", LastMessage);
		Assert.False(GameUtility.chest.notFreeChestList[1].ready);

		PlayFabManager.Instance.AddHardMoney(5, r => EconomyManager.EconomyStatusUpdated(), null);
		Play("wait 1");
		Play("tap Canvas/PopupSpeedUp/SpeedUp");
		// 10 seconds still to wait: one gem for each started speedUpGap minutes.
		Assert.Equal(4, EconomyManager.Instance.GetHardMoney());
		Assert.Contains("button Canvas/PopupOpenChest", Play("show"));
	}

	[Fact]
	public void AChestWhoseTimerNeverStartedGivesNothing()
	{
		Home(1);
		Assert.Empty(GameUtility.chest.ExtractChestCollectible(GameUtility.chest.notFreeChestList[0]).pedineList);
	}

	[Fact]
	public void NoArenaChestPastTheSlotsAndTheDropsFollowTheRewardSequence()
	{
		Home(0);
		ChestUtility chests = GameUtility.chest;
		List<ChestType> dropped = new List<ChestType>();
		for (int i = 0; i < chests.maxChestAllowed; i++)
		{
			dropped.Add(chests.GetNextDroppableChest());
			Assert.True(chests.AddNewChest(dropped[i], 1));
		}
		Assert.Equal(new[] { ChestType.ARENA_CHEST_STANDARD, ChestType.ARENA_CHEST_STANDARD, ChestType.RARE_CHEST, ChestType.ARENA_CHEST_STANDARD }, dropped);
		Assert.Equal(ChestType.EMPTY, chests.GetNextDroppableChest());
		Assert.False(chests.AddNewChest(ChestType.ARENA_CHEST_STANDARD, 1));
		Assert.Equal(chests.maxChestAllowed, chests.notFreeChestList.Count);
	}

	[Fact]
	public void TheFreeChestRefillsOnItsTimerAndOpens()
	{
		Home(0);
		Assert.Contains("numOfChest: 0/1", Play("show"));
		Play("wait 21");
		Assert.Contains("numOfChest: 1/1", Play("show"));
		int cards = Owned("army_info", "storedArmyList");
		Play("tap Canvas/FreeChest");
		Reveal();
		Assert.Equal(cards + 3, Owned("army_info", "storedArmyList"));
		Assert.Contains("numOfChest: 0/1", Play("show"));
	}

	[Fact]
	public void TheRarityRollKeepsTheTablesCountsAndRepeatsWithItsSeed()
	{
		Home(0);
		ChestElement rare = GameUtility.chest.GetChestByType(ChestType.RARE_CHEST);
		UnityEngine.Random.InitState(3);
		Chest first = GameUtility.chest.ExtractChestConsumable(rare);
		UnityEngine.Random.InitState(3);
		Chest again = GameUtility.chest.ExtractChestConsumable(rare);
		// Arena 1's rare chest: 10 commons and 2 rares, a common drawn as a rarer card now and then; 3 runes.
		Assert.Equal(12, first.pedineList.Count);
		Assert.True(first.pedineList.Count(p => p.rarity != Rarity.COMMON) >= 2);
		Assert.Equal(3, first.runeList.Count);
		Assert.Equal(first.pedineList.Select(p => p.rarity), again.pedineList.Select(p => p.rarity));
	}
}
