using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the army: every PedinaInfo asset and the cards the player owns, the runes, the summoners
/// and the summoner levels. Owned state is saved as JSON in PlayerPrefs (army_info, rune_info,
/// summoner_info, the keys PlayFabManager fills from the server) and sent back to the server.
/// Assets: Resources/Army/Arena1, Arena2, ... (PedinaInfo, a card's arena is its folder),
/// Resources/Runes (RuneElement), Resources/Summoners (SummonerElement), Resources/SummonerLevels
/// (SummonerLevels), Resources/InitialDeck (InitialDeckElement, the first deck of a new player).
/// </summary>
public class DeckManager : MonoBehaviour
{
	public static DeckManager Instance;

	/// <summary>
	/// Raised with the owned card after an evolution.
	/// </summary>
	public static Action<PedinaInfo> ArmyEvolved = delegate (PedinaInfo pedina) { };
	/// <summary>
	/// Raised whenever the army, the runes or updateAvailable change.
	/// </summary>
	public static Action NotificationUpdate = delegate () { };
	/// <summary>
	/// Raised when the summoner's xp passes a level.
	/// </summary>
	public static Action SummonerLevelUp = delegate () { };

	public const string armyPath = "Army/Arena";
	public const string runesPath = "Runes";
	public const string summonersPath = "Summoners";
	public const string summonerLevelsPath = "SummonerLevels";
	public const string initialDeckPath = "InitialDeck";

	private const string armyKey = "army_info";
	private const string runeKey = "rune_info";
	private const string summonerKey = "summoner_info";

	public ClassPaths classPaths;

	/// <summary>
	/// True while an owned card has the cards and runes for its next evolution.
	/// </summary>
	[HideInInspector]
	public bool updateAvailable;

	private List<PedinaInfo> allArmy = new List<PedinaInfo>();              //asset, mai modificati
	private Dictionary<int, int> armyArena = new Dictionary<int, int>();    //characterId -> arena
	private List<PedinaInfo> army = new List<PedinaInfo>();                 //armate possedute
	private List<RuneElement> runes = new List<RuneElement>();              //una per asset, con il numero posseduto
	private List<SummonerElement> summoners = new List<SummonerElement>();  //copie degli asset
	private List<SummonerLevelInfo> levels = new List<SummonerLevelInfo>();
	private SummonerElement selectedSummoner;
	private bool summonerChosen;                                            //falso finché il giocatore non ne sceglie uno

	#region MONOBEHAVIOUR
	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);

		classPaths = GetComponent<ClassPaths>();
		if (classPaths == null)
			classPaths = gameObject.AddComponent<ClassPaths>();

		LoadAssets();
		LoadUserData();
		UpdateInfo();
	}

	void Start()
	{
		// The player's name lives in the summoner record, so a renamed player is saved here too.
		if (PlayFabManager.Instance != null)
			PlayFabManager.Instance.UpdatePlayerNameOk += PlayerNameUpdated;
	}

	void OnApplicationPause(bool pause)
	{
		// Callers may change owned cards in place (a sale), so everything is written when the app
		// goes to background.
		if (pause && Instance == this)
			SaveAll();
	}

	void OnDestroy()
	{
		if (Instance != this)
			return;
		if (PlayFabManager.Instance != null)
			PlayFabManager.Instance.UpdatePlayerNameOk -= PlayerNameUpdated;
		Instance = null;
	}
	#endregion

	#region LOAD/SAVE
	private void LoadAssets()
	{
		allArmy.Clear();
		armyArena.Clear();
		// Arena folders are read in order until one is missing; a card belongs to the first arena
		// that lists it.
		for (int arena = 1; arena < 100; arena++)
		{
			PedinaInfo[] arenaArmy = Resources.LoadAll(armyPath + arena, typeof(PedinaInfo)).Cast<PedinaInfo>().ToArray();
			if (arenaArmy.Length == 0)
				break;
			foreach (PedinaInfo p in arenaArmy)
			{
				if (armyArena.ContainsKey(p.characterId))
					continue;
				armyArena.Add(p.characterId, arena);
				allArmy.Add(p);
			}
		}
		if (allArmy.Count == 0)
			Debug.LogError("DECK MANAGER: nessuna armata in Resources/" + armyPath + "1");

		runes = Resources.LoadAll(runesPath, typeof(RuneElement)).Cast<RuneElement>().Select(x => RuneElement.Clone(x)).OrderBy(x => x.runeId).ToList();
		foreach (RuneElement r in runes)
			r.numOfRuneOwned = 0;

		summoners = Resources.LoadAll(summonersPath, typeof(SummonerElement)).Cast<SummonerElement>().Select(x => SummonerElement.Clone(x)).OrderBy(x => x.idSummoner).ToList();
		if (summoners.Count == 0)
			Debug.LogError("DECK MANAGER: nessun summoner in Resources/" + summonersPath);

		SummonerLevels levelsAsset = Resources.Load<SummonerLevels>(summonerLevelsPath);
		levels = levelsAsset != null ? levelsAsset.summonerLevelList.OrderBy(x => x.level).ToList() : new List<SummonerLevelInfo>();
		if (levels.Count == 0)
			Debug.LogError("DECK MANAGER: tabella dei livelli mancante in Resources/" + summonerLevelsPath);
	}

	private void LoadUserData()
	{
		// ARMY
		army.Clear();
		string armyJson = PlayerPrefs.GetString(armyKey, string.Empty);
		if (armyJson.Length > 0)
		{
			PedineInfoWrapper wrapper = new PedineInfoWrapper().FromJSON(armyJson);
			foreach (StoredArmyInfo stored in wrapper.storedArmyList)
			{
				PedinaInfo asset = allArmy.Find(x => x.characterId == stored.id);
				if (asset == null)
				{
					Debug.LogWarning("DECK MANAGER: armata salvata sconosciuta " + stored.id);
					continue;
				}
				PedinaInfo owned = PedinaInfo.Clone(asset);
				owned.AddStoredInfo(stored);
				army.Add(owned);
			}
		}
		else
		{
			CreateInitialDeck();
		}

		// RUNES
		string runeJson = PlayerPrefs.GetString(runeKey, string.Empty);
		if (runeJson.Length > 0)
		{
			RuneInfoWrapper wrapper = new RuneInfoWrapper().FromJSON(runeJson);
			foreach (StoredRuneInfo stored in wrapper.storedRuneList)
			{
				RuneElement rune = runes.Find(x => x.runeId == stored.id);
				if (rune != null)
					rune.numOfRuneOwned = stored.n;
			}
		}

		// SUMMONER: one record, the selected summoner (id 0 while none has been chosen) with the
		// player's xp and name.
		StoredSummonerInfo summonerInfo = new StoredSummonerInfo();
		string summonerJson = PlayerPrefs.GetString(summonerKey, string.Empty);
		if (summonerJson.Length > 0)
			summonerInfo.FromJSON(summonerJson);
		selectedSummoner = summoners.Find(x => x.idSummoner == summonerInfo.id);
		summonerChosen = summonerInfo.id != 0 && selectedSummoner != null;
		if (selectedSummoner == null && summoners.Count > 0)
			selectedSummoner = summoners[0];
		if (selectedSummoner != null)
		{
			selectedSummoner.summonerXp = summonerInfo.xp;
			if (!string.IsNullOrEmpty(summonerInfo.nome))
				selectedSummoner.nomePlayer = summonerInfo.nome;
		}
		// A new player gets the record too (id 0), as it gets its first army.
		if (summonerJson.Length == 0)
			SaveSummoner();
	}

	/// <summary>
	/// A player without a saved army starts with the InitialDeckElement cards, in the deck in list
	/// order.
	/// </summary>
	private void CreateInitialDeck()
	{
		InitialDeckElement initialDeck = Resources.LoadAll(initialDeckPath, typeof(InitialDeckElement)).Cast<InitialDeckElement>().OrderBy(x => x.initialDeckId).FirstOrDefault();
		if (initialDeck == null)
			return;

		for (int i = 0; i < initialDeck.breedList.Count; i++)
		{
			Element element = i < initialDeck.elementList.Count ? initialDeck.elementList[i] : Element.NONE;
			PedinaInfo asset = allArmy.Find(x => x.breed == initialDeck.breedList[i] && x.element == element);
			if (asset == null)
				asset = allArmy.Find(x => x.breed == initialDeck.breedList[i]);
			if (asset == null || army.Exists(x => x.characterId == asset.characterId))
				continue;

			PedinaInfo owned = PedinaInfo.Clone(asset);
			owned.UpgradeToLevel(i < initialDeck.levelList.Count ? initialDeck.levelList[i] : 1);
			owned.numOfSameCard = 0;
			owned.inDeck = true;
			owned.deckPosition = army.Count(x => x.inDeck);
			owned.isNew = false;
			army.Add(owned);
		}
		SaveArmy();
	}

	private void SaveArmy()
	{
		PedineInfoWrapper wrapper = new PedineInfoWrapper();
		foreach (PedinaInfo p in army)
			wrapper.storedArmyList.Add(p.GetStoredInfo());
		Save(armyKey, wrapper.ToJSON());
	}

	private void SaveRunes()
	{
		RuneInfoWrapper wrapper = new RuneInfoWrapper();
		foreach (RuneElement r in runes)
		{
			if (r.numOfRuneOwned > 0)
				wrapper.storedRuneList.Add(r.GetStoredInfo());
		}
		Save(runeKey, wrapper.ToJSON());
	}

	/// <summary>
	/// Until a summoner is chosen the record keeps id 0, which the tutorial and the intro read as
	/// "no summoner yet".
	/// </summary>
	private void SaveSummoner()
	{
		if (selectedSummoner == null)
			return;
		StoredSummonerInfo info = selectedSummoner.GetStoredInfo();
		if (!summonerChosen)
			info.id = 0;
		Save(summonerKey, info.ToJSON());
	}

	private void SaveAll()
	{
		SaveArmy();
		SaveRunes();
		SaveSummoner();
	}

	/// <summary>
	/// Local copy first, then the server's user data (PlayFabManager skips it offline); the army is
	/// public, for the other players' view of the profile. An unchanged value is not written again.
	/// </summary>
	private void Save(string key, string json)
	{
		if (PlayerPrefs.GetString(key, string.Empty) == json)
			return;
		PlayerPrefs.SetString(key, json);
		PlayerPrefs.Save();
		if (PlayFabManager.Instance != null && PlayFabManager.Instance.userData != null)
			PlayFabManager.Instance.ClientUpdateUserData(key, json, key == armyKey ? PlayFab.ClientModels.UserDataPermission.Public : PlayFab.ClientModels.UserDataPermission.Private);
	}

	private void PlayerNameUpdated(string nome)
	{
		if (selectedSummoner == null)
			return;
		selectedSummoner.nomePlayer = nome;
		SaveSummoner();
	}
	#endregion

	#region ARMY
	/// <summary>
	/// The owned card with this id (the live object), or null when the player does not own it.
	/// </summary>
	public PedinaInfo GetArmyByCharacterId(int characterId)
	{
		return army.Find(x => x.characterId == characterId);
	}

	/// <summary>
	/// The owned cards (the live objects).
	/// </summary>
	public List<PedinaInfo> GetAllArmy()
	{
		return new List<PedinaInfo>(army);
	}

	/// <summary>
	/// The owned cards that are in the deck, by deck position.
	/// </summary>
	public List<PedinaInfo> GetAllArmyInDeck()
	{
		return army.FindAll(x => x.inDeck).OrderBy(x => x.deckPosition).ToList();
	}

	/// <summary>
	/// A new copy of the card asset, at its base level.
	/// </summary>
	public PedinaInfo GetArmyCloneByCharacterId(int characterId)
	{
		return CloneAsset(allArmy.Find(x => x.characterId == characterId));
	}

	/// <summary>
	/// A new copy of the first card asset of the breed with that element, or null.
	/// </summary>
	public PedinaInfo GetArmyCloneBy(Breed breed, Element element)
	{
		return CloneAsset(allArmy.Find(x => x.breed == breed && x.element == element));
	}

	public PedinaInfo GetArmyCloneBy(Breed breed)
	{
		return CloneAsset(allArmy.Find(x => x.breed == breed));
	}

	/// <summary>
	/// A copy of the owned card at that deck position, with its level, or null.
	/// </summary>
	public PedinaInfo GetArmyCloneByDeckPosition(int deckPosition)
	{
		PedinaInfo owned = army.Find(x => x.inDeck && x.deckPosition == deckPosition);
		return owned != null ? PedinaInfo.Clone(owned) : null;
	}

	/// <summary>
	/// New copies of every card asset (walls excluded), at base level.
	/// </summary>
	public List<PedinaInfo> GetAllArmyClones()
	{
		return allArmy.FindAll(x => x.breed != Breed.WALL).Select(x => CloneAsset(x)).ToList();
	}

	/// <summary>
	/// A copy of a random card asset (walls excluded).
	/// </summary>
	public PedinaInfo GetRandomArmy()
	{
		List<PedinaInfo> list = allArmy.FindAll(x => x.breed != Breed.WALL);
		if (list.Count == 0)
			return null;
		return CloneAsset(list[UnityEngine.Random.Range(0, list.Count)]);
	}

	/// <summary>
	/// A copy of a random card of that rarity unlocked in the arena or in an earlier one. Without
	/// one the rarity steps down, then any unlocked card is taken.
	/// </summary>
	public PedinaInfo GetArenaArmyByRarity(Rarity rarity, int arena)
	{
		List<PedinaInfo> unlocked = allArmy.FindAll(x => x.breed != Breed.WALL && armyArena[x.characterId] <= arena);
		for (int r = (int)rarity; r >= (int)Rarity.COMMON; r--)
		{
			List<PedinaInfo> list = unlocked.FindAll(x => (int)x.rarity == r);
			if (list.Count > 0)
				return CloneAsset(list[UnityEngine.Random.Range(0, list.Count)]);
		}
		if (unlocked.Count > 0)
			return CloneAsset(unlocked[UnityEngine.Random.Range(0, unlocked.Count)]);
		return null;
	}

	public PedinaInfo GetCurrentArenaArmyByRarity(Rarity rarity)
	{
		return GetArenaArmyByRarity(rarity, EconomyManager.Instance.GetCurrentArena());
	}

	private PedinaInfo CloneAsset(PedinaInfo asset)
	{
		if (asset == null)
			return null;
		PedinaInfo p = PedinaInfo.Clone(asset);
		// The current values follow the level, as on an owned card.
		p.UpgradeToLevel(p.realLevel);
		return p;
	}

	/// <summary>
	/// Adds the chest's cards and runes to the owned ones and saves. The chest returned holds, in
	/// the same order, a copy per card and per rune showing the count as that item is added: a
	/// card's numOfSameCard includes itself (the third copy of a new card reads 3), a rune's
	/// numOfRuneOwned does not (the popup shows it plus one). A card not owned before comes in at
	/// its base level, out of the deck and marked new.
	/// </summary>
	public Chest AddChestExtracted(Chest chest)
	{
		Chest result = new Chest();
		if (chest == null)
			return result;
		result.chestElement = chest.chestElement;

		foreach (PedinaInfo p in chest.pedineList)
		{
			if (p == null)
				continue;
			PedinaInfo owned = GetArmyByCharacterId(p.characterId);
			if (owned == null)
			{
				PedinaInfo asset = allArmy.Find(x => x.characterId == p.characterId);
				owned = CloneAsset(asset != null ? asset : p);
				owned.numOfSameCard = 0;
				owned.inDeck = false;
				owned.deckPosition = -1;
				owned.isNew = true;
				army.Add(owned);
			}
			owned.numOfSameCard = Mathf.Max(owned.numOfSameCard, 0) + 1;

			PedinaInfo shown = PedinaInfo.Clone(owned);
			shown.numOfSameCardExtracted = 0;
			result.pedineList.Add(shown);
		}

		foreach (RuneElement r in chest.runeList)
		{
			if (r == null)
				continue;
			RuneElement owned = runes.Find(x => x.runeId == r.runeId);
			if (owned == null)
			{
				owned = RuneElement.Clone(r);
				owned.numOfRuneOwned = 0;
				runes.Add(owned);
			}
			result.runeList.Add(RuneElement.Clone(owned));
			owned.numOfRuneOwned++;
		}

		SaveArmy();
		SaveRunes();
		UpdateInfo();
		return result;
	}

	/// <summary>
	/// Enough copies and runes for the card's next evolution, read from the owned card.
	/// </summary>
	public bool isArmyReadyForEvolution(PedinaInfo pedina)
	{
		if (pedina == null)
			return false;
		PedinaInfo owned = GetArmyByCharacterId(pedina.characterId);
		if (owned == null || owned.evolutions == null || owned.level >= owned.evolutions.Count)
			return false;

		PedinaEvolutionInfo next = owned.evolutions[owned.level];
		return owned.numOfSameCard >= next.numOfCardForEvolution && GetRunesOwned(owned.element) >= next.numOfRuneForEvolution;
	}

	/// <summary>
	/// Spends the cards and runes of the next evolution, raises the level, gives its xp to the
	/// selected summoner, saves and raises ArmyEvolved (and SummonerLevelUp when the xp passes a
	/// level). Does nothing when not ready.
	/// </summary>
	public void EvolveArmy(PedinaInfo pedina)
	{
		if (!isArmyReadyForEvolution(pedina))
			return;

		PedinaInfo owned = GetArmyByCharacterId(pedina.characterId);
		PedinaEvolutionInfo next = owned.evolutions[owned.level];
		int oldLevel = summonerLevel;

		owned.numOfSameCard -= next.numOfCardForEvolution;
		RuneElement rune = runes.Find(x => x.element == owned.element);
		rune.numOfRuneOwned -= next.numOfRuneForEvolution;
		if (selectedSummoner != null)
			selectedSummoner.summonerXp += next.expSummoner;
		owned.UpgradeToLevel(owned.realLevel + 1);

		// A caller holding another copy of the card sees the new state as well.
		if (pedina != owned)
		{
			pedina.numOfSameCard = owned.numOfSameCard;
			pedina.UpgradeToLevel(owned.realLevel);
		}

		SaveAll();
		UpdateInfo();
		ArmyEvolved(owned);
		if (summonerLevel > oldLevel)
			SummonerLevelUp();
	}

	/// <summary>
	/// Recomputes updateAvailable and raises NotificationUpdate.
	/// </summary>
	private void UpdateInfo()
	{
		updateAvailable = army.Exists(x => isArmyReadyForEvolution(x));
		NotificationUpdate();
	}
	#endregion

	#region RUNES
	private int GetRunesOwned(Element element)
	{
		RuneElement rune = runes.Find(x => x.element == element);
		return rune != null ? rune.numOfRuneOwned : 0;
	}

	/// <summary>
	/// A copy of the rune of that element with the number owned, or null.
	/// </summary>
	public RuneElement GetRuneCloneByElement(Element element)
	{
		RuneElement rune = runes.Find(x => x.element == element);
		return rune != null ? RuneElement.Clone(rune) : null;
	}

	public RuneElement GetRuneCloneById(int runeId)
	{
		RuneElement rune = runes.Find(x => x.runeId == runeId);
		return rune != null ? RuneElement.Clone(rune) : null;
	}

	/// <summary>
	/// A copy of a random rune of that tier, or of any rune when no rune has it.
	/// </summary>
	public RuneElement GetRandomRuneByType(RuneType runeType)
	{
		List<RuneElement> list = runes.FindAll(x => x.runeType == runeType);
		if (list.Count == 0)
			list = runes;
		if (list.Count == 0)
			return null;
		return RuneElement.Clone(list[UnityEngine.Random.Range(0, list.Count)]);
	}
	#endregion

	#region SUMMONER
	/// <summary>
	/// The player's summoner, with the player's xp and name; the first summoner until one is
	/// chosen.
	/// </summary>
	public SummonerElement GetSelectedSummoner()
	{
		return selectedSummoner;
	}

	/// <summary>
	/// The player's xp and name move to the chosen summoner, which is saved.
	/// </summary>
	public void SelectSummoner(int idSummoner)
	{
		SummonerElement chosen = summoners.Find(x => x.idSummoner == idSummoner);
		if (chosen == null)
		{
			Debug.LogWarning("DECK MANAGER: summoner sconosciuto " + idSummoner);
			return;
		}
		if (selectedSummoner != null && selectedSummoner != chosen)
		{
			chosen.summonerXp = selectedSummoner.summonerXp;
			chosen.nomePlayer = selectedSummoner.nomePlayer;
		}
		selectedSummoner = chosen;
		summonerChosen = true;
		SaveSummoner();
		NotificationUpdate();
	}

	/// <summary>
	/// A copy of the summoner with that id (the player's one carries the player's xp); an unknown
	/// id gives the first summoner.
	/// </summary>
	public SummonerElement GetSummonerInfoById(int idSummoner)
	{
		SummonerElement s = summoners.Find(x => x.idSummoner == idSummoner);
		if (s == null)
		{
			Debug.LogWarning("DECK MANAGER: summoner sconosciuto " + idSummoner);
			if (summoners.Count == 0)
				return null;
			s = summoners[0];
		}
		return SummonerElement.Clone(s);
	}

	/// <summary>
	/// Level of the selected summoner.
	/// </summary>
	public int summonerLevel
	{
		get { return selectedSummoner != null ? GetSummunerLevelByExp(selectedSummoner.summonerXp) : FirstLevel(); }
	}

	/// <summary>
	/// Health of the selected summoner at its level.
	/// </summary>
	public int summonerHealt
	{
		get { return GetSummoneHealtForLevel(summonerLevel); }
	}

	private int FirstLevel()
	{
		return levels.Count > 0 ? levels[0].level : 1;
	}

	/// <summary>
	/// expCap is the most xp a level holds, counted from 0: the level is the first whose cap is not
	/// below xp, and xp past the last cap is the last level.
	/// </summary>
	public int GetSummunerLevelByExp(int xp)
	{
		if (levels.Count == 0)
			return 1;
		foreach (SummonerLevelInfo l in levels)
		{
			if (xp <= l.expCap)
				return l.level;
		}
		return levels[levels.Count - 1].level;
	}

	/// <summary>
	/// The xp at the top of the previous level: one more point is inside this level.
	/// </summary>
	public int GetSummonerXPApproximationBasedOnLevel(int level)
	{
		SummonerLevelInfo previous = levels.LastOrDefault(x => x.level < level);
		return previous != null ? previous.expCap : 0;
	}

	/// <summary>
	/// How much xp the level spans.
	/// </summary>
	public int GetSummonerLevelGap(int level)
	{
		SummonerLevelInfo l = levels.Find(x => x.level == level);
		if (l == null)
			return 0;
		return l.expCap - GetSummonerXPApproximationBasedOnLevel(level);
	}

	/// <summary>
	/// The selected summoner's xp gained inside its current level.
	/// </summary>
	public int GetCurrentSummonerXPBasedOnLevel()
	{
		if (selectedSummoner == null)
			return 0;
		return selectedSummoner.summonerXp - GetSummonerXPApproximationBasedOnLevel(summonerLevel);
	}

	public bool MaxSummonerLevelHarned()
	{
		return levels.Count == 0 || summonerLevel >= levels[levels.Count - 1].level;
	}

	/// <summary>
	/// Health at the level; a level outside the table reads its nearest end.
	/// </summary>
	public int GetSummoneHealtForLevel(int level)
	{
		if (levels.Count == 0)
			return 0;
		SummonerLevelInfo l = levels.Find(x => x.level == level);
		if (l == null)
			l = level < levels[0].level ? levels[0] : levels[levels.Count - 1];
		return l.healt;
	}

	/// <summary>
	/// Copies of every summoner, for picking an opponent.
	/// </summary>
	public List<SummonerElement> GetAllSummoners()
	{
		return summoners.Select(x => SummonerElement.Clone(x)).ToList();
	}
	#endregion
}
