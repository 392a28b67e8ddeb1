/*
 * Checks the store screen: the day's offer of cards and runes, buying cards with coins, converting
 * gems to coins, price and remaining-count rules, refused charges and chests. InStore gives the
 * player coins and gems on the server before booting, so the game loads those balances, then opens
 * the store. Money changes or reads a server balance without the game knowing, which lets a test
 * make the server disagree with the screen. Offered and Copies translate store tiles and owned
 * cards into the army's data.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

// The store from Home's store button: the day's offer, buying cards and runes, coin packs.
public class StoreTests : GameTest
{
	// A player past the training with these coins and gems, in the store.
	static void InStore(int coins, int gems)
	{
		SavedOnServer(new Dictionary<string, string> { { "summoner_info", Summoner(1) }, { "training_info", "{\"cm\":6,\"end\":true}" } });
		Money("sm", coins);
		Money("hm", gems);
		Assert.Equal("Home_Scene", Boot());
		// global:: is needed because inside this class the name Play refers to the inherited
		// method, not the type.
		global::Play.Settle();
		Assert.EndsWith("scene: Store_Scene\n", Play("tap Canvas/Store").Replace("\r", ""));
	}

	// The server's balance changes behind the game's back; the new balance.
	static int Money(string currency, int amount)
	{
		int balance = -1;
		// Non-negative amounts are added and negative ones subtract their absolute value, so an
		// amount of 0 just returns the current balance. balance stays -1 until the callback
		// arrives, and RunUntil waits for that.
		if (amount >= 0) PlayFabClientAPI.AddUserVirtualCurrency(new AddUserVirtualCurrencyRequest { VirtualCurrency = currency, Amount = amount }, r => balance = r.Balance, null);
		else PlayFabClientAPI.SubtractUserVirtualCurrency(new SubtractUserVirtualCurrencyRequest { VirtualCurrency = currency, Amount = -amount }, r => balance = r.Balance, null);
		Assert.True(EngineLoop.RunUntil(() => balance >= 0, 10));
		return balance;
	}

	static string Show() { return Play("show").Replace("\r", ""); }

	/// <summary>
	/// Tiles are numbered from 1, so tile 1 is index 0 of the offer.
	/// </summary>
	static PedinaInfo Offered(int tile) { return DeckManager.Instance.GetArmyCloneByCharacterId(EconomyManager.Instance.storeCardInfo[tile - 1].id); }

	/// <summary>
	/// A card that is not owned counts as zero copies.
	/// </summary>
	static int Copies(int id) { PedinaInfo p = DeckManager.Instance.GetArmyByCharacterId(id); return p == null ? 0 : p.numOfSameCard; }

	[Fact]
	public void TheOfferShowsTheServersCardsAndRunesWithACountdown()
	{
		InStore(0, 0);
		string screen = Show();
		Assert.Equal(5, EconomyManager.Instance.storeCardInfo.Count);
		for (int i = 1; i <= 5; i++)
			Assert.Contains("text Canvas/Card" + i + "/Name: " + Offered(i).nome, screen);
		for (int i = 1; i <= 3; i++)
			Assert.Contains("text Canvas/Rune" + i + "/Name: " + SmartLocalization.LanguageManager.Instance.GetTextValue("RUNA_NAME_ID_" + EconomyManager.Instance.storeRuneInfo[i - 1].id), screen);
		Assert.DoesNotContain(": RUNA_NAME_ID_", screen);
		// The countdown shows hours, then two-digit minutes and seconds.
		Assert.Matches(@"text Canvas/Timer: .*New cards in.* \d+h \d\dm \d\ds", screen);
	}

	[Fact]
	public void BuyingACardChargesItsPriceAndAddsItToTheArmyAndTheSavedData()
	{
		InStore(1000, 0);
		PedinaInfo card = Offered(1);
		// The single-copy price is indexed by rarity minus one; needed is how many copies the
		// first evolution takes.
		int price = EconomyManager.Instance.economyReward.costPedineRarity[(int)card.rarity - 1];
		int needed = card.evolutions[0].numOfCardForEvolution;
		Play("tap Canvas/Card1");
		Assert.Contains("text Canvas/PopupBuyCard/Panel/Remaining: " + needed, Show());

		string screen = Play("tap Canvas/PopupBuyCard/Panel/BuySingle") + Show();
		Assert.Contains("text Canvas/UserInfoPanel/SoftMoney: " + (1000 - price) + "\n", screen);
		Assert.Contains("text Canvas/PopupBuyCard/Panel/Remaining: " + (needed - 1), screen);
		Assert.Equal(1, Copies(card.characterId));
		// The purchase is also written to the locally saved army data.
		Assert.Contains("\"num\":1,\"id\":" + card.characterId + "}", PlayerPrefs.GetString("army_info"));

		// The rest at the all-price: the card needs no more copies
		screen = Play("tap Canvas/PopupBuyCard/Panel/BuyAll") + Show();
		// The total spent equals price times needed, so BuyAll charged the remaining needed minus
		// 1 copies at the single rate; the popup then closes and the tile is disabled.
		Assert.Contains("text Canvas/UserInfoPanel/SoftMoney: " + (1000 - price * needed) + "\n", screen);
		Assert.Equal(needed, Copies(card.characterId));
		Assert.DoesNotContain("PopupBuyCard/Panel", screen);
		Assert.Contains("button Canvas/Card1 (off)", screen);
	}

	[Fact]
	public void ACoinPackTurnsGemsIntoCoinsByTheTable()
	{
		InStore(0, 10);
		// 10 gems are offered for 100 coins; after buying, coins read 100 and gems read 0.
		Assert.Contains("text Canvas/PopupConvertMoney/Panel/Question: Buy 100 coins with gems?", Play("tap Canvas/CoinPack1") + Show());
		string screen = Play("tap Canvas/PopupConvertMoney/Panel/Buy") + Show();
		Assert.Contains("text Canvas/UserInfoPanel/SoftMoney: 100\n", screen);
		Assert.Contains("text Canvas/UserInfoPanel/HardMoney: 0\n", screen);
		Assert.Contains("text NotificationManager/NotificationCanvas/Reward/Amount: +100", screen);
	}

	[Fact]
	public void PricesComeFromTheEconomyTableByRarityAndRuneTier()
	{
		InStore(0, 0);
		EconomyManager economy = EconomyManager.Instance;
		// Darkelf is rare, Dominatore extraordinary; runes are of the first tier
		Assert.Equal(40, economy.GetCardCost(10, Rarity.RARE));
		Assert.Equal(100, economy.GetCardCost(7, Rarity.EXTRAORDINARY));
		// 80 is two copies at 40, the rare card's full remaining count from the test below.
		Assert.Equal(80, economy.GetAllCardCost(10, Rarity.RARE));
		Assert.Equal(10, economy.GetRuneCost(1));
	}

	[Fact]
	public void TheRemainingCountIsWhatTheNextEvolutionStillNeeds()
	{
		InStore(0, 0);
		EconomyManager economy = EconomyManager.Instance;
		// An unowned card has no copies; Golem is in the first deck with none
		Assert.Equal(2, economy.GetHowManyCardRemaning(10, Rarity.RARE));
		Chest chest = new Chest();
		chest.pedineList.Add(DeckManager.Instance.GetArmyCloneByCharacterId(3));
		chest.runeList.Add(DeckManager.Instance.GetRuneCloneById(1));
		DeckManager.Instance.AddChestExtracted(chest);
		// One copy of card 3 from the chest leaves 1 remaining. For runes, 2 plus 2 needed minus 1
		// owned gives 3.
		Assert.Equal(1, economy.GetHowManyCardRemaning(3, Rarity.COMMON));
		// Fire runes: Goblin's and Oni's next evolutions need two each, one is owned
		Assert.Equal(3, economy.GetHowManyRuneRemaning(1));
		// No unit of the deck is of light
		Assert.Equal(0, economy.GetHowManyRuneRemaning(4));
	}

	[Fact]
	public void ARefusedChargeGrantsNothingAndShowsTheEmptyMoneyNotice()
	{
		InStore(10, 10);
		// Scans from tile 1 up to the first common card in the offer.
		int tile = 1;
		while (Offered(tile).rarity != Rarity.COMMON) tile++;
		PedinaInfo card = Offered(tile);

		// Two copies cost more than the coins held
		Play("tap Canvas/Card" + tile);
		// BuyAll with 10 coins is refused locally: the popup closes and the coins stay at 10.
		string screen = Play("tap Canvas/PopupBuyCard/Panel/BuyAll") + Show();
		Assert.Equal("Not enough coins", LastMessage);
		Assert.Contains("text Canvas/UserInfoPanel/SoftMoney: 10\n", screen);
		Assert.DoesNotContain("PopupBuyCard/Panel", screen);

		// The server's balance is lower than the game's: it refuses the charge
		Money("sm", -10);
		Money("hm", -10);
		int shown = Logged("Message: ").Count;
		Play("tap Canvas/Card" + tile);
		Play("tap Canvas/PopupBuyCard/Panel/BuySingle");
		// Exactly one notice is shown for the refused charge, and nothing is granted or marked as
		// purchased.
		Assert.Equal(shown + 1, Logged("Message: ").Count);
		Assert.Equal("Not enough coins", LastMessage);
		Assert.Equal(0, Copies(card.characterId));
		Assert.Equal(0, EconomyManager.Instance.storeCardInfo[tile - 1].purchased);

		Play("tap Canvas/CoinPack1");
		Play("tap Canvas/PopupConvertMoney/Panel/Buy");
		Assert.Equal("Not enough gems", LastMessage);
		// Adding 0 reads the server's coins, which are still 0 after the refused conversion.
		Assert.Equal(0, Money("sm", 0));
	}

	[Fact]
	public void AStoreChestBoughtWithCoinsOpensAtOnceAndOneWithoutGemsIsRefused()
	{
		InStore(1000, 0);
		ChestElement rare = GameUtility.chest.GetChestByType(ChestType.RARE_CHEST);
		// The chest's price is computed the same way the store charges it.
		int price = EconomyManager.Instance.CalculateChestCost(rare);
		Play("tap Canvas/Chests/RARE_CHEST");
		Play("tap Canvas/PopupChest/Buy");
		Assert.Contains("text Canvas/UserInfoPanel/SoftMoney: " + (1000 - price) + "\n", Show());
		int revealed = 0;
		// Taps through the reveal popup, capped at 20 taps so that a popup which never closes
		// cannot loop forever.
		for (; revealed < 20 && Show().Contains("button Canvas/PopupOpenChest"); revealed++) Play("tap Canvas/PopupOpenChest");
		Assert.True(revealed > 1, "the chest was revealed card by card");

		Play("tap Canvas/Chests/LEGGENDARY");
		Play("tap Canvas/PopupChest/Buy");
		// With no gems the legendary chest is refused, and no reveal popup opens.
		Assert.Equal("Not enough gems", LastMessage);
		Assert.DoesNotContain("button Canvas/PopupOpenChest", Show());
	}
}
