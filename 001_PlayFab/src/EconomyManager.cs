using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// The player's economy: soft money ("sm"), hard money ("hm"), trophies and arenas, the daily store
/// offer, prices and purchases. Money moves through PlayFabManager's currency calls; in offline mode
/// (or before the login) it moves in the saved EconomyInfoWrapper. Prices come from the
/// EconomyRewardElement table (per arena, per pack, per rarity).
/// </summary>
public class EconomyManager : MonoBehaviour
{
	public static EconomyManager Instance = null;

	// Raised whenever money, trophies or the store offer change.
	public static Action EconomyStatusUpdated = delegate () { };

	private const string SOFT_MONEY = "sm";
	private const string HARD_MONEY = "hm";

	[Tooltip("Tabella dei prezzi; se vuota viene letta da Resources")]
	public EconomyRewardElement economyReward;
	public string economyRewardPath = "Economy/EconomyReward";

	[Tooltip("Minuti di attesa comprati con una gemma")]
	public float speedUpGap = 10f;

	[Tooltip("Trofei necessari per entrare in ogni arena, dalla prima")]
	public List<int> arenaTrophies = new List<int> { 0, 400, 800, 1200, 1600, 2000, 2500, 3000 };

	private bool announced;

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);

		if (economyReward == null)
		{
			economyReward = Resources.Load<EconomyRewardElement>(economyRewardPath);
		}
		if (economyReward == null)
		{
			Debug.LogError("EconomyManager: no price table at Resources/" + economyRewardPath);
			economyReward = ScriptableObject.CreateInstance<EconomyRewardElement>();
		}
	}

	/// <summary>
	/// Once the server data is in, the saved copy takes the server's balances (offline mode reads
	/// them) and the listeners are told the economy is ready.
	/// </summary>
	void Update()
	{
		if (announced || PlayFabManager.Instance == null || !PlayFabManager.Instance.isActive)
			return;

		announced = true;
		PlayFabManager.Instance.GetStoreObjectsOk += StoreChecked;
		if (Online)
		{
			EconomyInfoWrapper info = Load();
			info.sm = PlayFabManager.Instance.GetSoftMoney();
			info.hm = PlayFabManager.Instance.GetHardMoney();
			info.trophy = PlayFabManager.Instance.GetCurrentTrophy();
			SaveManager.Instance.SaveEconomyInfo(info);
		}
		EconomyStatusUpdated();
	}

	void OnDestroy()
	{
		if (Instance != this)
			return;

		if (announced && PlayFabManager.Instance != null)
		{
			PlayFabManager.Instance.GetStoreObjectsOk -= StoreChecked;
		}
		Instance = null;
	}

	#region DATA
	private EconomyInfoWrapper Load()
	{
		return SaveManager.Instance.LoadEconomyInfo();
	}

	private void Save(EconomyInfoWrapper info)
	{
		SaveManager.Instance.SaveEconomyInfo(info);
	}

	/// <summary>
	/// Reads an entry of a price list; per-arena lists keep their last value for the arenas beyond
	/// their end.
	/// </summary>
	private int Price(List<int> list, int index)
	{
		if (list == null || list.Count == 0)
		{
			Debug.LogError("EconomyManager: price table entry missing");
			return 0;
		}
		return list[Mathf.Clamp(index, 0, list.Count - 1)];
	}

	private int NumOfArenas
	{
		get
		{
			int fromTable = economyReward.costChestCommon.Count;
			return fromTable > 0 ? Mathf.Min(fromTable, arenaTrophies.Count) : arenaTrophies.Count;
		}
	}

	private static string Today()
	{
		return DateTime.UtcNow.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
	}
	#endregion

	#region MONEY
	/// <summary>
	/// True when the balances are the server's: logged in, not offline, currencies received.
	/// </summary>
	private bool Online
	{
		get
		{
			PlayFabManager pfm = PlayFabManager.Instance;
			return pfm != null && !pfm.offlineMode && pfm.virtualCurrency != null
				&& pfm.virtualCurrency.ContainsKey(SOFT_MONEY) && pfm.virtualCurrency.ContainsKey(HARD_MONEY);
		}
	}

	public int GetSoftMoney()
	{
		return Online ? PlayFabManager.Instance.GetSoftMoney() : Load().sm;
	}

	public int GetHardMoney()
	{
		return Online ? PlayFabManager.Instance.GetHardMoney() : Load().hm;
	}

	/// <summary>
	/// Gives soft money; notify tells the listeners once the money has arrived.
	/// </summary>
	public void AddSoftMoney(int amount, bool notify)
	{
		ChangeMoney(SOFT_MONEY, amount, notify);
	}

	/// <summary>
	/// Online the change goes to the server and the balance (kept also in the saved copy) is
	/// updated when it answers; otherwise the saved copy changes at once. paid runs once the money
	/// is taken, before the listeners are told; a refused charge runs nothing and shows the
	/// empty-money notice.
	/// </summary>
	private void ChangeMoney(string currency, int delta, bool notify, Action paid = null)
	{
		if (delta == 0)
			return;

		if (!Online)
		{
			EconomyInfoWrapper info = Load();
			if (currency == SOFT_MONEY)
				info.sm = Mathf.Max(0, info.sm + delta);
			else
				info.hm = Mathf.Max(0, info.hm + delta);
			Save(info);
			if (paid != null)
				paid();
			if (notify)
				EconomyStatusUpdated();
			return;
		}

		Action<ModifyUserVirtualCurrencyResult> ok = (ModifyUserVirtualCurrencyResult result) => {
			EconomyInfoWrapper info = Load();
			if (result.VirtualCurrency == SOFT_MONEY)
				info.sm = result.Balance;
			else
				info.hm = result.Balance;
			Save(info);
			if (paid != null)
				paid();
			if (notify)
				EconomyStatusUpdated();
		};
		Action<PlayFabError> error = (PlayFabError e) => {
			Debug.LogError("EconomyManager: " + currency + " change of " + delta + " failed: " + e.ErrorMessage);
			if (paid != null)
				NotificationManager.Instance.ShowNotificationEmptyMoney(currency == HARD_MONEY);
			// The listeners redraw with the unchanged balance.
			EconomyStatusUpdated();
		};

		PlayFabManager pfm = PlayFabManager.Instance;
		if (currency == SOFT_MONEY)
		{
			if (delta > 0)
				pfm.AddSoftMoney(delta, ok, error);
			else
				pfm.RemoveSoftMoney(-delta, ok, error);
		}
		else
		{
			if (delta > 0)
				pfm.AddHardMoney(delta, ok, error);
			else
				pfm.RemoveHardMoney(-delta, ok, error);
		}
	}
	#endregion

	#region TROPHY AND ARENA
	public int GetTrophy()
	{
		return PlayFabManager.Instance != null ? PlayFabManager.Instance.GetCurrentTrophy() : Load().trophy;
	}

	/// <summary>
	/// The arena of the current trophies, from 1.
	/// </summary>
	public int GetCurrentArena()
	{
		int trophy = GetTrophy();
		int arena = 1;
		for (int i = 1; i < NumOfArenas; i++)
		{
			if (trophy >= arenaTrophies[i])
				arena = i + 1;
		}
		return arena;
	}

	/// <summary>
	/// The arena the player was last shown. Reading it marks the current arena as shown, so an
	/// arena change is reported once.
	/// </summary>
	public int GetPreviousArena()
	{
		EconomyInfoWrapper info = Load();
		int previous = info.arena;
		int current = GetCurrentArena();
		if (current != previous)
		{
			info.arena = current;
			info.trophy = GetTrophy();
			Save(info);
		}
		return previous;
	}

	/// <summary>
	/// The cups of the running season: the weekly tournament statistic (0 without the server).
	/// </summary>
	public int GetSeasonCup()
	{
		PlayFabManager pfm = PlayFabManager.Instance;
		if (pfm == null || pfm.offlineMode || pfm.playerStatistics == null)
			return 0;
		return pfm.GetCurrentPlayerStatisticsByName("Weekly Tournament");
	}

	/// <summary>
	/// Trophies taken by a lost match: what the drop says, but never more than the player had.
	/// </summary>
	public int CalculateLostTrophy(Drop drop)
	{
		if (drop == null || drop.win != -1)
			return 0;
		return Mathf.Min(Mathf.Abs(drop.trophyWinLose), Mathf.Max(0, drop.userTrophy));
	}
	#endregion

	#region STORE OFFER
	public int storeVersion
	{
		get { return Load().version; }
	}

	public List<StoreInfoObject> storeCardInfo
	{
		get { return Load().storeInfoPedine; }
	}

	public List<StoreInfoObject> storeRuneInfo
	{
		get { return Load().storeInfoRune; }
	}

	/// <summary>
	/// True when the offer must be asked again: none yet, or it is from a previous day (UTC).
	/// </summary>
	public bool CheckStoreData()
	{
		EconomyInfoWrapper info = Load();
		if (info.storeInfoPedine == null || info.storeInfoPedine.Count == 0)
			return true;
		return info.dataS != Today();
	}

	/// <summary>
	/// A new offer from the server replaces the old one, with nothing bought yet.
	/// </summary>
	public void SetNewStoreInfos(int version, int[] cards, int[] runes)
	{
		EconomyInfoWrapper info = Load();
		info.version = version;
		info.storeInfoPedine = new List<StoreInfoObject>();
		foreach (int id in cards)
			info.storeInfoPedine.Add(new StoreInfoObject(id));
		info.storeInfoRune = new List<StoreInfoObject>();
		foreach (int id in runes)
			info.storeInfoRune.Add(new StoreInfoObject(id));
		info.dataS = Today();
		Save(info);
		EconomyStatusUpdated();
	}

	/// <summary>
	/// The server has been asked today: the offer held is today's, even if it did not change.
	/// </summary>
	private void StoreChecked()
	{
		EconomyInfoWrapper info = Load();
		if (info.dataS == Today())
			return;
		info.dataS = Today();
		Save(info);
	}

	private void AddPurchased(bool card, int id, int count)
	{
		EconomyInfoWrapper info = Load();
		StoreInfoObject offer = (card ? info.storeInfoPedine : info.storeInfoRune).Find(x => x.id == id);
		if (offer == null)
			return;
		offer.purchased += count;
		Save(info);
	}
	#endregion

	#region CARDS
	/// <summary>
	/// The price of one card of this rarity, also what one copy sells for.
	/// </summary>
	public int GetCardCostByRarity(Rarity rarity)
	{
		return Price(economyReward.costPedineRarity, (int)rarity - 1);
	}

	/// <summary>
	/// Every card of a rarity costs the same.
	/// </summary>
	public int GetCardCost(int characterId, Rarity rarity)
	{
		return GetCardCostByRarity(rarity);
	}

	/// <summary>
	/// The copies still needed for the card's next evolution (0 once fully evolved).
	/// </summary>
	public int GetHowManyCardRemaning(int characterId, Rarity rarity)
	{
		PedinaInfo pedina = DeckManager.Instance.GetArmyByCharacterId(characterId);
		if (pedina == null)
			pedina = DeckManager.Instance.GetArmyCloneByCharacterId(characterId);
		if (pedina == null || pedina.evolutions == null || pedina.level >= pedina.evolutions.Count)
			return 0;

		int owned = Mathf.Max(0, pedina.numOfSameCard);
		return Mathf.Max(0, pedina.evolutions[pedina.level].numOfCardForEvolution - owned);
	}

	public int GetAllCardCost(int characterId, Rarity rarity)
	{
		return GetCardCost(characterId, rarity) * GetHowManyCardRemaning(characterId, rarity);
	}

	/// <summary>
	/// On today's offer and still needed.
	/// </summary>
	public bool isCardBuyable(int characterId, Rarity rarity)
	{
		List<StoreInfoObject> offer = storeCardInfo;
		return offer != null && offer.Exists(x => x.id == characterId) && GetHowManyCardRemaning(characterId, rarity) > 0;
	}

	public bool BuyCard(int characterId, Rarity rarity)
	{
		return BuyCards(characterId, rarity, 1);
	}

	public bool BuyAllCard(int characterId, Rarity rarity)
	{
		return BuyCards(characterId, rarity, GetHowManyCardRemaning(characterId, rarity));
	}

	/// <summary>
	/// Pays, then adds the copies to the army once the coins are taken; false when not buyable or
	/// not affordable.
	/// </summary>
	private bool BuyCards(int characterId, Rarity rarity, int count)
	{
		if (count <= 0 || !isCardBuyable(characterId, rarity))
			return false;
		int cost = GetCardCost(characterId, rarity) * count;
		if (cost > GetSoftMoney())
			return false;

		ChangeMoney(SOFT_MONEY, -cost, true, () => {
			Chest bought = new Chest();
			for (int i = 0; i < count; i++)
				bought.pedineList.Add(DeckManager.Instance.GetArmyCloneByCharacterId(characterId));
			DeckManager.Instance.AddChestExtracted(bought);
			AddPurchased(true, characterId, count);
		});
		return true;
	}

	/// <summary>
	/// Sells every copy of a fully evolved card at the price of its rarity.
	/// </summary>
	public void SellCard(int characterId, Rarity rarity)
	{
		PedinaInfo pedina = DeckManager.Instance.GetArmyByCharacterId(characterId);
		if (pedina == null || pedina.numOfSameCard <= 0)
			return;

		int amount = pedina.numOfSameCard * GetCardCostByRarity(rarity);
		pedina.numOfSameCard = 0;
		SaveManager.Instance.SaveArmyCard(pedina);
		DeckManager.NotificationUpdate();

		ChangeMoney(SOFT_MONEY, amount, true);
	}
	#endregion

	#region RUNES
	/// <summary>
	/// A rune of tier n costs like a card of the n-th rarity.
	/// </summary>
	public int GetRuneCost(int runeId)
	{
		RuneElement rune = DeckManager.Instance.GetRuneCloneById(runeId);
		return rune != null ? Price(economyReward.costPedineRarity, (int)rune.runeType) : 0;
	}

	/// <summary>
	/// The runes still needed for the next evolution of every deck unit of the rune's element.
	/// </summary>
	public int GetHowManyRuneRemaning(int runeId)
	{
		RuneElement rune = DeckManager.Instance.GetRuneCloneById(runeId);
		if (rune == null)
			return 0;

		int needed = 0;
		foreach (PedinaInfo pedina in DeckManager.Instance.GetAllArmyInDeck())
		{
			if (pedina.element == rune.element && pedina.evolutions != null && pedina.level < pedina.evolutions.Count)
				needed += pedina.evolutions[pedina.level].numOfRuneForEvolution;
		}
		return Mathf.Max(0, needed - rune.numOfRuneOwned);
	}

	public int GetAllRuneCost(int runeId)
	{
		return GetRuneCost(runeId) * GetHowManyRuneRemaning(runeId);
	}

	public bool isRuneBuyable(int runeId)
	{
		List<StoreInfoObject> offer = storeRuneInfo;
		return offer != null && offer.Exists(x => x.id == runeId) && GetHowManyRuneRemaning(runeId) > 0;
	}

	public bool BuyRune(int runeId)
	{
		return BuyRunes(runeId, 1);
	}

	public bool BuyAllRune(int runeId)
	{
		return BuyRunes(runeId, GetHowManyRuneRemaning(runeId));
	}

	private bool BuyRunes(int runeId, int count)
	{
		if (count <= 0 || !isRuneBuyable(runeId))
			return false;
		int cost = GetRuneCost(runeId) * count;
		if (cost > GetSoftMoney())
			return false;

		ChangeMoney(SOFT_MONEY, -cost, true, () => {
			Chest bought = new Chest();
			for (int i = 0; i < count; i++)
				bought.runeList.Add(DeckManager.Instance.GetRuneCloneById(runeId));
			DeckManager.Instance.AddChestExtracted(bought);
			AddPurchased(false, runeId, count);
		});
		return true;
	}
	#endregion

	#region SOFT MONEY PACKS
	public int NumOfCoinsForPack(int index)
	{
		return Price(economyReward.numOfSoftMoneyPack, index);
	}

	/// <summary>
	/// Packs are paid in hard money.
	/// </summary>
	public int CostOfCoinsForPack(int index)
	{
		return Price(economyReward.costSoftMoneyPack, index);
	}

	public bool BuySoftMoneyPack(int index)
	{
		int cost = CostOfCoinsForPack(index);
		if (cost > GetHardMoney())
			return false;

		ChangeMoney(HARD_MONEY, -cost, false, () => ChangeMoney(SOFT_MONEY, NumOfCoinsForPack(index), true));
		return true;
	}
	#endregion

	#region CHESTS
	/// <summary>
	/// Legendary and extraordinary chests are paid in hard money, the others in soft money.
	/// </summary>
	private bool PaidInHardMoney(ChestType chestType)
	{
		return chestType == ChestType.LEGGENDARY || chestType == ChestType.EXTRAORDINARY;
	}

	/// <summary>
	/// The price of a chest in the current arena.
	/// </summary>
	public int CalculateChestCost(ChestElement chest)
	{
		int arena = GetCurrentArena() - 1;
		switch (chest.chestType)
		{
			case ChestType.LEGGENDARY: return Price(economyReward.costChestLeggendary, arena);
			case ChestType.EXTRAORDINARY: return Price(economyReward.costChestExtraordinary, arena);
			case ChestType.RARE_CHEST: return Price(economyReward.costChestRare, arena);
			default: return Price(economyReward.costChestCommon, arena);
		}
	}

	/// <summary>
	/// Free chests and empty slots are not sold.
	/// </summary>
	public bool IsChestBuyable(ChestElement chest)
	{
		if (chest == null || chest.chestType == ChestType.NONE || chest.chestType == ChestType.FREE)
			return false;

		int cost = CalculateChestCost(chest);
		return cost <= (PaidInHardMoney(chest.chestType) ? GetHardMoney() : GetSoftMoney());
	}

	public bool BuyChest(ChestElement chest)
	{
		if (!IsChestBuyable(chest))
			return false;

		ChangeMoney(PaidInHardMoney(chest.chestType) ? HARD_MONEY : SOFT_MONEY, -CalculateChestCost(chest), true);
		return true;
	}
	#endregion

	#region SPEED UP
	/// <summary>
	/// One gem for every started speedUpGap minutes still to wait.
	/// </summary>
	private int SpeedUpCost(int remaningSeconds)
	{
		return Mathf.CeilToInt(remaningSeconds / 60f / speedUpGap);
	}

	public bool IsSpeedupBuyable(int remaningSeconds)
	{
		return SpeedUpCost(remaningSeconds) <= GetHardMoney();
	}

	public void SpeedupChest(int remaningSeconds)
	{
		ChangeMoney(HARD_MONEY, -SpeedUpCost(remaningSeconds), true);
	}
	#endregion
}
