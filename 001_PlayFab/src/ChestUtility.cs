/*
 * Manages the player's chest slots: it loads chest definitions and a reward rotation through
 * CSVReader, restores saved chests from SaveManager, then runs two repeating timers that mark
 * chests ready once their open time has passed. A stored chest's state is its data string plus its
 * ready flag: empty data and not ready is idle, a timestamp and not ready is counting down, ready
 * can be opened. Loading is a chain: Awake, InitChestRoutine, LoadAllResources,
 * LoadChestExtraction, LoadRewardChestList, LoadStoredList; only the last sets the component
 * active. The methods that change a chest save through SaveManager and call UpdateInfo, and
 * opening a chest rolls rarities and rune types from the definition's per-arena tables and asks
 * DeckManager for matching cards and runes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class ChestUtility : MonoBehaviour {
	/// <summary>
	/// Starts as an empty delegate so it can be invoked even when nothing has subscribed.
	/// </summary>
	public static Action ChestInfoUpdated = delegate () {};

	/// <summary>
	/// Chest definitions from the CSV; null until LoadChestExtraction succeeds, so GetChestByType
	/// and UpdateInfo depend on loading having finished.
	/// </summary>
	private List<ChestElement> assetChestList;
	/// <summary>
	/// Rotation of chest types handed out as rewards, read at rewardChestIndexProgression.
	/// </summary>
	private List<ChestType> assetChestRewardList;

	public int maxChestAllowed;
	public int maxFreeChestAllowed;
	/// <summary>
	/// Open time of the FREE definition, copied once in LoadStoredList and used by the free chest
	/// timer.
	/// </summary>
	private int freeChestSecondsCap;
	
	/// <summary>
	/// Saved slots; each property below builds a new list with FindAll on every read, so adding to
	/// or removing from those lists leaves this one unchanged, while the chest objects inside are
	/// the same ones.
	/// </summary>
	public List<StoredChestInfo> storedChestList;
	public List<StoredChestInfo> notFreeChestList { get{ return storedChestList.FindAll (x => x.ctype != ChestType.FREE); } }
	public List<StoredChestInfo> freeChestList { get{ return storedChestList.FindAll (x => x.ctype == ChestType.FREE); } }
	public List<StoredChestInfo> freeChestReadyList { get{ return storedChestList.FindAll (x => x.ctype == ChestType.FREE && x.ready); } }
	public List<StoredChestInfo> notFreeChestReadyList { get{ return storedChestList.FindAll (x => x.ctype != ChestType.FREE && x.ready); } }
	/// <summary>
	/// Empty data marks a chest whose timer has not been started yet.
	/// </summary>
	public List<StoredChestInfo> notFreeChestReadyToStart { get{ return storedChestList.FindAll (x => x.ctype != ChestType.FREE && !x.ready && x.data == string.Empty); } }
	/// <summary>
	/// Non-empty data holds the timestamp the countdown started from.
	/// </summary>
	public List<StoredChestInfo> notFreeChestInProgressList{ get{ return storedChestList.FindAll (x => x.ctype != ChestType.FREE && !x.ready && x.data != string.Empty); } }
	
	private int _rewardChestIndexProgression;	//indica il progresso delle ricompense chest
	/// <summary>
	/// Values at or above the rotation's Count wrap to 0; with 4 entries, incrementing from 3 gives
	/// 0.
	/// </summary>
	public int rewardChestIndexProgression {
		get { return _rewardChestIndexProgression; }
		set { 
			_rewardChestIndexProgression = value;
			if (_rewardChestIndexProgression >= assetChestRewardList.Count) {
				_rewardChestIndexProgression = 0;
			}
		}
	}
	
	
	[HideInInspector]
	public bool updateAvailable;
	/// <summary>
	/// Sets updateAvailable if any definition's chest is buyable according to EconomyManager,
	/// stopping at the first one; the event is raised only when extendEvent is true, whether or not
	/// a buyable chest was found.
	/// </summary>
	public void UpdateInfo(bool extendEvent = false)
	{
		updateAvailable = false;
		foreach(var e in assetChestList)
		{
			if(EconomyManager.Instance.IsChestBuyable(GetChestByType(e.chestType)))
			{
				updateAvailable = true;
				if(extendEvent)
					ChestInfoUpdated();

				return;
			}
		}

		if(extendEvent)
			ChestInfoUpdated();
	}

    /// <summary>
    /// Subscribed in Awake, so every economy status change recomputes availability and notifies
    /// listeners.
    /// </summary>
    private void EconomyUpdate()
    {
        UpdateInfo(true);
    }

	
	/// <summary>
	/// Set only at the end of LoadStoredList; both timers return early until then.
	/// </summary>
	private bool activated;
	public bool isActive { get { return activated; }}

	/// <summary>
	/// Free chest that Timer_Free_CR last picked to track.
	/// </summary>
	[HideInInspector]
	public StoredChestInfo latestFreeChest;
	/// <summary>
	/// -1 when no countdown is shown (ready cap reached or a timer just expired), 0 right after a
	/// free timer is started, otherwise the seconds left.
	/// </summary>
	[HideInInspector]
	public int freeChestRemaningSeconds;
	
	#region MONOBEHAVIOUR
	/// <summary>
	/// Starts the loading chain that ends in LoadStoredList.
	/// </summary>
	void Awake()
	{
        EconomyManager.EconomyStatusUpdated += EconomyUpdate;
		InitChestRoutine();
	}

	void OnDestroy()
	{
		// The strings must match the method names passed to InvokeRepeating in LoadStoredList.
		CancelInvoke("Timer_Free_CR");
		CancelInvoke("Timer_Normal_CR");
	}
	#endregion
	
	/// <summary>
	/// Retries every 0.1 s until SaveManager exists, because LoadStoredList reads the saved chests
	/// from it.
	/// </summary>
	private void InitChestRoutine()
	{
		if(SaveManager.Instance == null){
			Invoke("InitChestRoutine", 0.1f);
			return;
		}
		
		LoadAllResources();
	}
	
	private void LoadAllResources()
	{		
		// Subscribes before requesting the load so the result is caught even if the event fires
		// during the call.
		CSVReader.Instance.LoadChestListEvent += LoadChestExtraction;
		CSVReader.Instance.LoadChestExtraction();
	}
	
	private void LoadChestExtraction(List<ChestElement> chesElementList, bool fail)
	{
		// On failure the chain stops here, so activated stays false and the timers are never
		// started.
		if(fail){
			Debug.LogError ("CHEST UTILITY: Errore nella creazione delle ESTRAZIONE DELLE CHEST");
			return;
		}
		
		assetChestList = chesElementList;
		
		// The reward list is requested only after the definitions have arrived.
		CSVReader.Instance.LoadChestTypeRewardListEvent += LoadRewardChestList;
		CSVReader.Instance.LoadChestRewardList();
	}
	
	private void LoadRewardChestList(List<ChestType> rewardList, bool fail)
	{
		if(fail){
			Debug.LogError ("CHEST UTILITY: Errore nella creazione della REWARD CHEST LIST");
			return;
		}
		
		assetChestRewardList = rewardList;
		LoadStoredList();
		
		// No event here; listeners are notified later by the timers and actions.
		UpdateInfo();
	}
	
	private void LoadStoredList()
	{
		ChestInfoWrapper wrapper = SaveManager.Instance.LoadChestInfo();
		storedChestList = wrapper.chestList;
		rewardChestIndexProgression = wrapper.rewardProgress;
		// An empty save gets the two starting free chests instead.
		if(storedChestList.Count == 0)
			InitFirstChestList();
		else
			LoadAllChests();
		
		// Needs a FREE entry among the definitions.
		freeChestSecondsCap = GetChestByType(ChestType.FREE).secondsOpenCap;
		
		// First runs happen at once; free chests are checked every 0.5 s, the others every 2 s.
		InvokeRepeating("Timer_Free_CR", 0f, 0.5f);
		InvokeRepeating("Timer_Normal_CR", 0f, 2.0f);

		activated = true;
	}
	
	
	/// <summary>
	/// Only non-free chests count against maxChestAllowed.
	/// </summary>
	public bool isFreeSlot { get { return notFreeChestList.Count < maxChestAllowed; } }
	
	/// <summary>
	/// First definition with that type, or null when none matches.
	/// </summary>
	public ChestElement GetChestByType(ChestType chestType)
	{
		return assetChestList.Find (x => x.chestType == chestType);
	}
	
	/// <summary>
	/// Reads the rotation without advancing it; AddNewChest does the advancing.
	/// </summary>
	public ChestType GetNextDroppableChest()
	{
		if(isFreeSlot)
		{
			return assetChestRewardList[rewardChestIndexProgression];
		}
		else
		{
			return ChestType.EMPTY;
		}
	}
	
	
	/// <summary>
	/// Gives fixed content whenever a stored chest of that type exists: the deck's first card
	/// twice, six set breed and element cards, and two runes of the first card's element.
	/// </summary>
	public Chest ExtractTutorialChestCollectible(StoredChestInfo chestInfo)
	{
		List<StoredChestInfo> list = storedChestList.FindAll (x => x.ctype == chestInfo.ctype);
        if(list.Count == 0)
		{
			return new Chest();
		}
		
		Chest newChest = new Chest();
		newChest.chestElement = GetChestByType(chestInfo.ctype);
		PedinaInfo pedGobChiave = DeckManager.Instance.GetArmyCloneByDeckPosition(0);
		newChest.pedineList.Add( pedGobChiave );
		newChest.pedineList.Add( pedGobChiave );
		newChest.pedineList.Add( DeckManager.Instance.GetArmyCloneBy(Breed.GOBLIN, Element.TERRA) );
		newChest.pedineList.Add( DeckManager.Instance.GetArmyCloneBy(Breed.GOBLIN, Element.TERRA) );
		newChest.pedineList.Add( DeckManager.Instance.GetArmyCloneBy(Breed.MOLOK, Element.LUCE) );
		newChest.pedineList.Add( DeckManager.Instance.GetArmyCloneBy(Breed.WHISPER, Element.LUCE) );
		newChest.pedineList.Add( DeckManager.Instance.GetArmyCloneBy(Breed.DOMINATORE, Element.VUOTO) );
		newChest.pedineList.Add( DeckManager.Instance.GetArmyCloneBy(Breed.DARKELF, Element.LUCE) );
		
		newChest.runeList.Add( DeckManager.Instance.GetRuneCloneByElement(pedGobChiave.element) );
		newChest.runeList.Add( DeckManager.Instance.GetRuneCloneByElement(pedGobChiave.element) );
		
		return newChest;	
	}

	/// <summary>
	/// Limit on the number of rarity groups used by BuildChestRaritiesForCards; any type not listed
	/// gets 3.
	/// </summary>
	private int GetNumOfTapForChest(ChestType chestType)
	{
		switch(chestType)
		{
            //NOBLE ELITE & plus than -->
			case ChestType.ARENA_CHEST_STANDARD: return 3;
            case ChestType.ARENA_CHEST_PLUS: return 4;
            case ChestType.ARENA_CHEST_PLUS_PLUS: return 7;
            case ChestType.ARENA_CHEST_PLUS_PLUS_PLUS: return 8;
            //OBLD & other
			case ChestType.ARENA_CHEST_OBLD: return 3;
			case ChestType.RARE_CHEST: return 3;
			default: return 3;
		}
	}
	
	/// <summary>
	/// Rolls contents only if a started chest of the same type and arena has finished its timer;
	/// the chest stays stored until RemoveChest takes it out.
	/// </summary>
	public Chest ExtractChestCollectible(StoredChestInfo chestInfo)
	{
		if(chestInfo.ctype == ChestType.EMPTY || chestInfo.ctype == ChestType.FREE)
		{
			return new Chest();
		}
		
		List<StoredChestInfo> list = storedChestList.FindAll (x => x.ctype == chestInfo.ctype && x.data != string.Empty && x.arena == chestInfo.arena);
        if(list.Count == 0)
		{
			return new Chest();
		}
		
		int i = 0;
		for(; i < list.Count; i++)
		{
			DateTime storedDateTime;
			// A string that fails to parse leaves DateTime.MinValue, so its finish time lies far
			// in the past and the chest counts as finished; a tutorial chest stamped "no-data"
			// passes this way.
			DateTime.TryParse(list[i].data, out storedDateTime);
			DateTime finishDateTime = storedDateTime.AddSeconds(GetChestByType(list[i].ctype).secondsOpenCap);
			TimeSpan deltaTimespan = finishDateTime.Subtract(DateTime.Now);

            // Example: started 10:00 with secondsOpenCap 3600 finishes 11:00; at 11:00:01 the
            // delta is -1 and the loop stops on it.
            if (deltaTimespan.TotalSeconds <= 0)
				break;
		}
		if(i >= list.Count)
		{
			return new Chest();
		}
		
		
		List<CardExtraction> extr = BuildChestRaritiesForCards(chestInfo);
		List<RuneType> extrRune = BuildChestRaritiesForRunes(chestInfo);
		
		Chest newChest = new Chest();
		newChest.chestElement = GetChestByType(chestInfo.ctype);
		
		foreach(var e in extr)
		{			
			// One card is picked per rarity group and that same PedinaInfo is added numOfCard
			// times.
			PedinaInfo ped = DeckManager.Instance.GetArenaArmyByRarity(e.rarity, chestInfo.arena);
			for(int j = 0; j < e.numOfCard; j++)
			{
				newChest.pedineList.Add( ped );
			}
		}
		foreach(var e in extrRune)
		{
			newChest.runeList.Add( DeckManager.Instance.GetRandomRuneByType(e) );
		}
		
		return newChest;
	}


    /// <summary>
    /// Needs no stored chest or timer and rolls for the player's current arena.
    /// </summary>
    public Chest ExtractChestConsumable(ChestElement chestInfo)
    {
        if(chestInfo.chestType == ChestType.EMPTY || chestInfo.chestType == ChestType.FREE)
		{
			return new Chest();
		}

        List<CardExtraction> extr = BuildChestRaritiesForCards(chestInfo);
		List<RuneType> extrRune = BuildChestRaritiesForRunes(chestInfo);
		
		Chest newChest = new Chest();
		newChest.chestElement = GetChestByType(chestInfo.chestType);


        foreach (var e in extr)
		{
			PedinaInfo ped = DeckManager.Instance.GetCurrentArenaArmyByRarity(e.rarity);
			for(int i = 0; i < e.numOfCard; i++)
			{
				newChest.pedineList.Add( ped );
			}
		}
		foreach(var e in extrRune)
		{
			newChest.runeList.Add( DeckManager.Instance.GetRandomRuneByType(e) );
		}
		
		return newChest;
    }
	
	/// <summary>
	/// Uses the first ready free chest and leaves it stored; RemoveFreeChest resets it afterwards.
	/// </summary>
	public Chest ExtractFreeChest()
	{
		StoredChestInfo freeReadyChest = storedChestList.Find (x => x.ctype == ChestType.FREE && x.ready);
        if(freeReadyChest == null)
		{
			return new Chest();
		}
		
		List<CardExtraction> extr = BuildChestRaritiesForCards(freeReadyChest);
		List<RuneType> extrRune = BuildChestRaritiesForRunes(freeReadyChest);
		
		Chest newChest = new Chest();
		newChest.chestElement = GetChestByType(ChestType.FREE);
		
		foreach(var e in extr)
		{			
			PedinaInfo ped = DeckManager.Instance.GetCurrentArenaArmyByRarity(e.rarity);
			for(int i = 0; i < e.numOfCard; i++)
			{
				newChest.pedineList.Add( ped );
			}
		}
		foreach(var e in extrRune)
		{
			newChest.runeList.Add( DeckManager.Instance.GetRandomRuneByType(e) );
		}
		
		AnalyticsManager.Instance.TrackGetFreeChest();
		
		return newChest;		
	}
	
	
	/// <summary>
	/// Fails for EMPTY and FREE or when every non-free slot is taken; otherwise the chest starts
	/// idle, with its creation time as the fifth constructor argument.
	/// </summary>
	public bool AddNewChest(ChestType chestType, int arena)
	{
		if(chestType == ChestType.EMPTY || chestType == ChestType.FREE)
		{
			return false;
		}
		if(!isFreeSlot)
		{
			return false;
		}
		
		StoredChestInfo chest = new StoredChestInfo(chestType, string.Empty, false, arena, DateTime.Now.ToString());
        chest.isNew = true;
        // While the tutorial value is 0 the chest is ready at once, and its unparsable data counts
        // as finished when opened.
        if(SaveManager.Instance.LoadTutorial() == 0)
        {
            chest.data = "no-data";
            chest.ready = true;
        }
        storedChestList.Add( chest );
		// Moves the reward rotation on, wrapping through the setter.
		rewardChestIndexProgression++;
		
		SaveManager.Instance.SaveChestInfo();
		UpdateInfo(true);

		return true;
	}

    public void SetAllChestNotNew()
    {
        foreach(var chest in storedChestList)
        {
            chest.isNew = false;
        }

        SaveManager.Instance.SaveChestInfo();
		UpdateInfo(true);
    }
	
	/// <summary>
	/// Only one non-free chest may count down at a time, so this returns null while another is in
	/// progress, or when no idle chest of that type and arena exists.
	/// </summary>
	public StoredChestInfo StartChestTimer(StoredChestInfo chestInfo)
	{
		if(chestInfo.ctype == ChestType.EMPTY || chestInfo.ctype == ChestType.FREE)
		{
			return null;
		}
		if(notFreeChestInProgressList.Count > 0)
		{
			return null;
		}
		
		int index = storedChestList.FindIndex (x => x.ctype == chestInfo.ctype && x.data == string.Empty && x.arena == chestInfo.arena);
		if(index < 0)
		{
			return null;
		}
		StoredChestInfo oldInfo = storedChestList[index];
		// The slot gets a new object stamped with now that keeps the fifth argument; callers
		// should use the returned object, since EnableChest and SpeedUpChest find chests by
		// reference.
		storedChestList[index] = new StoredChestInfo(oldInfo.ctype, DateTime.Now.ToString(), false, oldInfo.arena, oldInfo.dataWin);
		
		SaveManager.Instance.SaveChestInfo();
		UpdateInfo(true);
		
		return storedChestList[index];
	}
	
	/// <summary>
	/// Removes at most one chest, the first finished match of that type and arena; nothing happens
	/// if none has finished.
	/// </summary>
	public void RemoveChest(StoredChestInfo chestInfo)
	{
		List<StoredChestInfo> list = storedChestList.FindAll (x => x.ctype == chestInfo.ctype && x.data != string.Empty && x.arena == chestInfo.arena);
        if(list.Count == 0)
		{ return; }
		
		for(int i = 0; i < list.Count; i++)
		{
			DateTime storedDateTime;
			DateTime.TryParse(list[i].data, out storedDateTime);
			DateTime finishDateTime = storedDateTime.AddSeconds(GetChestByType(list[i].ctype).secondsOpenCap);
			TimeSpan deltaTimespan = finishDateTime.Subtract(DateTime.Now);

            if (deltaTimespan.TotalSeconds <= 0)
			{
				storedChestList.Remove( list[i] );
				SaveManager.Instance.SaveChestInfo();
				UpdateInfo(true);
				
				return;
			}
		}
	}
	
	/// <summary>
	/// Returns a ready free chest to idle; if another free chest is still ready, this one starts
	/// counting from now instead of waiting for Timer_Free_CR to start it.
	/// </summary>
	public bool RemoveFreeChest()
	{
		int index = storedChestList.FindIndex (x => x.ctype == ChestType.FREE && x.data != string.Empty && x.ready);
		if(index < 0)
		{ return false; }
		
		//Difatti, per come è stato inpostato il sistema, in generale abbiamo che:
		// Libero: data = string.Empty, ready = false;
		// In attesa: data = NOW, ready = false;
		// Pronto: data = ..., ready = true;
		
		storedChestList[index].ready = false;
		storedChestList[index].data = string.Empty;
		
		int alreadyChestIndex = storedChestList.FindIndex (x => x.ctype == ChestType.FREE && x.data != string.Empty && x.ready);
		if(alreadyChestIndex >= 0)
		{
			storedChestList[index].data = DateTime.Now.ToString();
		}
		
		SaveManager.Instance.SaveChestInfo();
		UpdateInfo(true);

		return true;
	}
	
	/// <summary>
	/// Finds the chest by reference, so an object replaced in the list by StartChestTimer no longer
	/// matches.
	/// </summary>
	public void EnableChest(StoredChestInfo chest)
	{
		int index = storedChestList.FindIndex (x => x == chest);
		if(index < 0)
		{ return; }
		
		storedChestList[index].ready = true;
		SaveManager.Instance.SaveChestInfo();
		UpdateInfo(true);

	}	
	
	public void SpeedUpChest(StoredChestInfo chest, int remaningSeconds)
	{
		if(!EconomyManager.Instance.IsSpeedupBuyable(remaningSeconds))
		{
			return;
		}
		int index = storedChestList.FindIndex (x => x == chest);
		if(index < 0)
		{ return; }

		DateTime oldData;
		DateTime.TryParse(storedChestList[index].data, out oldData);
		ChestElement chestElement = GetChestByType(storedChestList[index].ctype);
		
		// When the remaining time equals the whole cap the start becomes now minus the cap;
		// otherwise the stored start moves back by the cap. Example: cap 3600 started 10:00
		// becomes 09:00, finishing 10:00.
		if(chestElement.secondsOpenCap == remaningSeconds)
		{
			oldData = DateTime.Now.AddSeconds(chestElement.secondsOpenCap * -1);
		}
		else
		{
			oldData = oldData.AddSeconds(chestElement.secondsOpenCap * -1);
		}
		storedChestList[index].data = oldData.ToString();
		
		storedChestList[index].ready = true;
		
		SaveManager.Instance.SaveChestInfo();
		
		// The charge runs only after the chest has been saved as ready.
		EconomyManager.Instance.SpeedupChest(remaningSeconds);
		UpdateInfo(true);

	}
	
	/// <summary>
	/// Starts a chest's countdown by stamping it with the current time.
	/// </summary>
	private void SetChestTimer(StoredChestInfo chest)
	{
		int index = storedChestList.FindIndex (x => x == chest);
		if(index < 0)
		{ return; }
		
		storedChestList[index].data = DateTime.Now.ToString();
		
		SaveManager.Instance.SaveChestInfo();
		UpdateInfo(true);

	}	

	private void SetFreeChestTimer(StoredChestInfo freeChest)
	{
		int index = storedChestList.FindIndex (x => x == freeChest);
		if(index < 0)
		{ return; }
		
		//Difatti, per come è stato inpostato il sistema, in generale abbiamo che:
		// Libero: data = string.Empty, ready = false;
		// In attesa: data = NOW, ready = false;
		// Pronto: data = ..., ready = true;

		
		StoredChestInfo sci = storedChestList.FirstOrDefault (x => x.ctype == ChestType.FREE && x.data != string.Empty && x.ready);
        if(sci != null)
		{
			DateTime storedDateTime;
			DateTime.TryParse(sci.data, out storedDateTime);
			DateTime finishDateTime = storedDateTime.AddSeconds(freeChestSecondsCap);
			
			storedChestList[index].data = finishDateTime.ToString();
		}
		else
		{
			storedChestList[index].data = DateTime.Now.ToString();
		}
		
		SaveManager.Instance.SaveChestInfo();
		UpdateInfo(true);
	}
	
	/// <summary>
	/// Reads row arena - 1, so arenas are numbered from 1; cardsNumber positions 4 down to 1 give
	/// fixed counts for four rarities, and position 0 is the pool of common cards split up below.
	/// </summary>
	private List<CardExtraction> BuildChestRaritiesForCards(StoredChestInfo chestInfo)
	{
		ChestElement chestElement = GetChestByType(chestInfo.ctype);
		int arena = chestInfo.arena;
		if(chestInfo.ctype == ChestType.FREE) {
			// Free chests roll for the player's current arena instead of the stored one.
			arena = EconomyManager.Instance.GetCurrentArena();
		}
		
		List<CardExtraction> retVal = new List<CardExtraction>();

		int aAmount = chestElement.cardsExtraction [arena - 1].cardsNumber [4];
		if(aAmount > 0)
        {
            retVal.Add(new CardExtraction(Rarity.ASGARD_LEGEND, aAmount));
        }

		int bAmount = chestElement.cardsExtraction [arena - 1].cardsNumber [3];
		if(bAmount > 0)
			retVal.Add( new CardExtraction(Rarity.ABERRANT, bAmount) );
		
		int crAmount = chestElement.cardsExtraction [arena - 1].cardsNumber [2];
		if(crAmount > 0)
			retVal.Add( new CardExtraction(Rarity.EXTRAORDINARY, crAmount) );
		
		int unAmount = chestElement.cardsExtraction [arena - 1].cardsNumber [1];
		if(unAmount > 0)
			retVal.Add( new CardExtraction(Rarity.RARE, unAmount) );
		
		int cAmount = chestElement.cardsExtraction [arena - 1].cardsNumber [0];
		
		int numtap = GetNumOfTapForChest(chestInfo.ctype);
		float[] extForCardCommon = chestElement.cardsExtraction [arena - 1].probability;
		int numCardAvalable = cAmount;

		int numTryExtr = 0;
		// Each pass uses at least one card from the pool, so the loop ends.
		while(numCardAvalable > 0)
		{
			int idxRarity = Utility.Extract(extForCardCommon);
			// A nonzero index from Utility.Extract upgrades one card to Rarity index + 1, but only
			// once the groups reach numtap - 1; before that, every pass adds a batch of commons.
			if(idxRarity > 0 && retVal.Count >= numtap-1)
			{
				numTryExtr++;
				retVal.Add( new CardExtraction((Rarity)(idxRarity+1), 1) );
				numCardAvalable--;
			}
			else
			{
				// A batch takes 1 to all remaining cards, since Range with ints leaves out its
				// upper bound.
				int numCommon = UnityEngine.Random.Range(1,numCardAvalable+1);
				retVal.Add( new CardExtraction(Rarity.COMMON, numCommon) );
				numCardAvalable-=numCommon;
				numTryExtr++;
			}

			// Example: numtap 3, one fixed RARE group, 10 commons; a batch of 4 leaves 6, an
			// upgrade leaves 5, and with 3 groups the last 5 join the commons, giving 9 commons
			// and 1 upgraded card.
			if(retVal.Count >= numtap && numCardAvalable > 0)
			{
				// The rest joins the common group, or makes one when the rolls gave none yet.
				CardExtraction common = retVal.Find(x => x.rarity == Rarity.COMMON);
				if (common == null) retVal.Add(new CardExtraction(Rarity.COMMON, numCardAvalable));
				else common.numOfCard += numCardAvalable;
				numCardAvalable = 0;
			}
		}
		
		// Groups come out ordered by Rarity value.
		retVal.Sort( (a,b) => {return a.rarity.CompareTo(b.rarity);} );
		
		return retVal;
	}

    /// <summary>
    /// Same rolling as the overload above, always for the player's current arena.
    /// </summary>
    private List<CardExtraction> BuildChestRaritiesForCards(ChestElement chestInfo)
	{
        ChestElement chestElement = GetChestByType(chestInfo.chestType);
		int arena = EconomyManager.Instance.GetCurrentArena();
		List<CardExtraction> retVal = new List<CardExtraction>();

		int aAmount = chestElement.cardsExtraction [arena - 1].cardsNumber [4];
		if(aAmount > 0)
        {
            retVal.Add(new CardExtraction(Rarity.ASGARD_LEGEND, aAmount));
        }

		int bAmount = chestElement.cardsExtraction [arena - 1].cardsNumber [3];
		if(bAmount > 0)
			retVal.Add( new CardExtraction(Rarity.ABERRANT, bAmount) );
		
		int crAmount = chestElement.cardsExtraction [arena - 1].cardsNumber [2];
		if(crAmount > 0)
			retVal.Add( new CardExtraction(Rarity.EXTRAORDINARY, crAmount) );
		
		int unAmount = chestElement.cardsExtraction [arena - 1].cardsNumber [1];
		if(unAmount > 0)
			retVal.Add( new CardExtraction(Rarity.RARE, unAmount) );
		
		int cAmount = chestElement.cardsExtraction [arena - 1].cardsNumber [0];
		
        int numtap = GetNumOfTapForChest(chestInfo.chestType);
		float[] extForCardCommon = chestElement.cardsExtraction [arena - 1].probability;
		int numCardAvalable = cAmount;

		int numTryExtr = 0;
		while(numCardAvalable > 0)
		{
			int idxRarity = Utility.Extract(extForCardCommon);
			if(idxRarity > 0 && retVal.Count >= numtap-1)
			{
				numTryExtr++;
				retVal.Add( new CardExtraction((Rarity)(idxRarity+1), 1) );
				numCardAvalable--;
			}
			else
			{
				int numCommon = UnityEngine.Random.Range(1,numCardAvalable+1);
				retVal.Add( new CardExtraction(Rarity.COMMON, numCommon) );
				numCardAvalable-=numCommon;
				numTryExtr++;
			}

			if(retVal.Count >= numtap && numCardAvalable > 0)
			{
				CardExtraction common = retVal.Find(x => x.rarity == Rarity.COMMON);
				if (common == null) retVal.Add(new CardExtraction(Rarity.COMMON, numCardAvalable));
				else common.numOfCard += numCardAvalable;
				numCardAvalable = 0;
			}
		}
		
		retVal.Sort( (a,b) => {return a.rarity.CompareTo(b.rarity);} );
		
		return retVal;
	}
	
	/// <summary>
	/// Rolls cardsNumber[0] runes, each the index from Utility.Extract cast to RuneType, then sorts
	/// them; a count of 0 gives an empty list.
	/// </summary>
	private List<RuneType> BuildChestRaritiesForRunes(StoredChestInfo chestInfo)
	{
		ChestElement chestElement = GetChestByType(chestInfo.ctype);
		int arena = chestInfo.arena;
		if(chestInfo.ctype == ChestType.FREE) {
			arena = EconomyManager.Instance.GetCurrentArena();
		}
		
		int numRunes = chestElement.runeExtraction [arena - 1].cardsNumber [0];
		float[] runeExt = chestElement.runeExtraction [arena - 1].probability;
		
		List<RuneType> retVal = new List<RuneType>();
		while(retVal.Count < numRunes)
		{
			int r = Utility.Extract(runeExt);
			retVal.Add( (RuneType)(r) );
		}

		retVal.Sort( (a,b) => {return a.CompareTo(b);} );

		return retVal;
	}

    /// <summary>
    /// Same as the overload above but always for the current arena.
    /// </summary>
    private List<RuneType> BuildChestRaritiesForRunes(ChestElement chestInfo)
	{
		ChestElement chestElement = GetChestByType(chestInfo.chestType);
		int arena = EconomyManager.Instance.GetCurrentArena();

		
		int numRunes = chestElement.runeExtraction [arena - 1].cardsNumber [0];
		float[] runeExt = chestElement.runeExtraction [arena - 1].probability;
		
		List<RuneType> retVal = new List<RuneType>();
		while(retVal.Count < numRunes)
		{
			int r = Utility.Extract(runeExt);
			retVal.Add( (RuneType)(r) );
		}

		retVal.Sort( (a,b) => {return a.CompareTo(b);} );

		return retVal;
	}
	
	/// <summary>
	/// Saves only on the first load; restored chests need nothing more here.
	/// </summary>
	private void LoadAllChests(bool initLoad = false)
	{
		if(initLoad)
		{
			SaveManager.Instance.SaveChestInfo();
		}
	}
	
	private void InitFirstChestList()
	{
		storedChestList = new List<StoredChestInfo>();
		// The first free chest starts counting at once; the second stays idle until Timer_Free_CR
		// starts it.
		storedChestList.Add( new StoredChestInfo(ChestType.FREE, DateTime.Now.ToString(), false)  );
		storedChestList.Add( new StoredChestInfo(ChestType.FREE, string.Empty, false)  );
		
		LoadAllChests(true);
	}

	/// <summary>
	/// Returns early once ready free chests reach maxFreeChestAllowed; otherwise it tracks a
	/// counting free chest, or starts the countdown of an idle one and returns.
	/// </summary>
	private void Timer_Free_CR()
	{
		if(!isActive)
		{
			return;
		}
		
		if(freeChestReadyList.Count >= maxFreeChestAllowed)
		{
			freeChestRemaningSeconds = -1;
			return;
		}
		
		latestFreeChest = storedChestList.FirstOrDefault (x => x.ctype == ChestType.FREE && x.data != string.Empty && !x.ready);
        if(latestFreeChest == null)
		{
			latestFreeChest = storedChestList.FirstOrDefault (x => x.ctype == ChestType.FREE && x.data == string.Empty && !x.ready);
			if(latestFreeChest != null)
			{
				SetFreeChestTimer (latestFreeChest);
				
				freeChestRemaningSeconds = 0;
				return;
			}
		}
		else
		{
			freeChestRemaningSeconds = 0;
		}
			
		if(freeChestRemaningSeconds >= 0)
		{
			if(!latestFreeChest.ready)
			{
				if(latestFreeChest.data == string.Empty)
				{
					return;
				}
				
				DateTime storedDateTime;
				DateTime.TryParse(latestFreeChest.data, out storedDateTime);
				DateTime finishDateTime = storedDateTime.AddSeconds(freeChestSecondsCap);
				TimeSpan deltaTimespan = finishDateTime.Subtract(DateTime.Now);
				
				// Example: cap 14400 with a start of 13:00 gives 1800 at 16:30.
				freeChestRemaningSeconds = (int)deltaTimespan.TotalSeconds;
				
				// When time is up the chest becomes ready and the countdown display goes back to
				// -1.
				if(deltaTimespan.TotalSeconds < 0)
				{
					freeChestRemaningSeconds = -1;
					EnableChest(latestFreeChest);
				}
			}
		}
	}
	
	private void Timer_Normal_CR()
	{
		if(!isActive)
		{
			return;
		}
		
		if(notFreeChestInProgressList.Count == 0)
		{
			return;
		}
		
		// Only the first chest in progress is checked; StartChestTimer keeps at most one counting
		// down.
		StoredChestInfo lastInProgress = notFreeChestInProgressList.First();
		ChestElement chestElement = GetChestByType(lastInProgress.ctype);
		
		DateTime storedDateTime;
		DateTime.TryParse(lastInProgress.data, out storedDateTime);
		DateTime finishDateTime = storedDateTime.AddSeconds(chestElement.secondsOpenCap);
		TimeSpan deltaTimespan = finishDateTime.Subtract(DateTime.Now);
		
		if(deltaTimespan.TotalSeconds < 0)
		{
			EnableChest(lastInProgress);
		}
	}
}
