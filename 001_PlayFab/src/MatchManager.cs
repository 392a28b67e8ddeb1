using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the drop of the current or last match (never null: an empty drop, win 0, means no match)
/// and the training progress, saved as JSON in PlayerPrefs "training_info" and on the server.
/// </summary>
public class MatchManager : MonoBehaviour
{
	public static MatchManager Instance;

	/// <summary>
	/// Raised when the training progress changes.
	/// </summary>
	public static Action TrainingInfoUpdated = delegate () { };

	public const string matchScene = "Playscreen_Scene";
	private const string trainingKey = "training_info";

	/// <summary>
	/// cm is the number of training matches won, end is true once they are all won.
	/// </summary>
	public TrainingInfoWrapper trainingInfo;

	/// <summary>
	/// True from the match that ends the training until its drop is deleted, so the home shows the
	/// news once.
	/// </summary>
	[HideInInspector]
	public bool notifyTrainingEnd;

	/// <summary>
	/// The enemy deck of each training match, by trainingInfo.cm. A match without one, and every
	/// match once the training is over, is played against random cards.
	/// </summary>
	public List<TrainingDeckElement> trainingDecks = new List<TrainingDeckElement>();

	private Drop matchInfo = new Drop();

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);

		LoadTrainingInfo();
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
	}

	/// <summary>
	/// The match scene's start: once its GameManager is up, an offline match (training or quest)
	/// begins with the intro; an online match is started by Network_MatchMaking.
	/// </summary>
	void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
	{
		if (this != null && scene.name == matchScene && !matchInfo.friend)
			StartCoroutine(StartMatchWhenReady());
	}

	System.Collections.IEnumerator StartMatchWhenReady()
	{
		while (GameManager.Instance == null)
			yield return null;
		// Offline the player's side places first (the turn count moves on after the computer's action), as the
		// training steps' scripts count their turns.
		GameManager.Instance.StartGameWithIntro(true);
	}

	void OnDestroy()
	{
		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
		if (Instance == this)
			Instance = null;
	}

	#region DROP
	public Drop GetMatchInfo()
	{
		return matchInfo;
	}

	/// <summary>
	/// Sets the drop of the match about to be played, or gives the result of the match just played:
	/// a won training match counts as a training step, a won quest match moves its quest on. null
	/// clears the drop.
	/// </summary>
	public void SetMatchInfo(Drop drop)
	{
		matchInfo = drop != null ? drop : new Drop();

		if (matchInfo.win != 1)
			return;
		if (matchInfo.training)
			TrainingMatchWon();
		else if ((matchInfo is DropElementQuest || matchInfo is DropOrdeQuest || matchInfo is DropBossfightQuest) && QuestManager.Instance != null)
			QuestManager.Instance.QuestMatchWon();
	}

	/// <summary>
	/// Forgets the last match once its rewards have been shown.
	/// </summary>
	public void DeleteDrop()
	{
		matchInfo = new Drop();
		notifyTrainingEnd = false;
	}

	/// <summary>
	/// A skipped tutorial counts as won: its drop (the first reward GameManagerTutorial set) reads
	/// as a win, and since no match end runs, its money and chest are given here.
	/// </summary>
	public void SetTutorialCompleted()
	{
		matchInfo.win = 1;
		matchInfo.dateOfMatch = DateTime.Now;

		if (matchInfo.droppedSoftMoney > 0 && EconomyManager.Instance != null)
			EconomyManager.Instance.AddSoftMoney(matchInfo.droppedSoftMoney, true);
		if (matchInfo.droppedHardMoney > 0 && PlayFabManager.Instance != null && !PlayFabManager.Instance.offlineMode)
			PlayFabManager.Instance.AddHardMoney(matchInfo.droppedHardMoney, r => EconomyManager.EconomyStatusUpdated(), e => Debug.LogError(e.ErrorMessage));
		else
			matchInfo.droppedHardMoney = 0;
		if (matchInfo.droppedChest != ChestType.NONE && GameUtility.chest != null && GameUtility.chest.isActive && EconomyManager.Instance != null)
			GameUtility.chest.AddNewChest(matchInfo.droppedChest, EconomyManager.Instance.GetCurrentArena());
	}
	#endregion

	#region TRAINING
	private void LoadTrainingInfo()
	{
		trainingInfo = new TrainingInfoWrapper();
		string json = PlayerPrefs.GetString(trainingKey, string.Empty);
		if (json.Length > 0)
			trainingInfo.FromJSON(json);
	}

	private void SaveTrainingInfo()
	{
		string json = trainingInfo.ToJSON();
		PlayerPrefs.SetString(trainingKey, json);
		PlayerPrefs.Save();
		if (PlayFabManager.Instance != null && PlayFabManager.Instance.userData != null)
			PlayFabManager.Instance.ClientUpdateUserData(trainingKey, json);
	}

	/// <summary>
	/// Counts a won training match; the win that completes the training sets end and
	/// notifyTrainingEnd. Once the training is over, training matches no longer count.
	/// </summary>
	private void TrainingMatchWon()
	{
		if (trainingInfo.end)
			return;

		trainingInfo.cm++;
		if (PvpManager.Instance == null || trainingInfo.cm >= PvpManager.Instance.numOfTrainingMatch)
		{
			trainingInfo.end = true;
			notifyTrainingEnd = true;
		}
		SaveTrainingInfo();
		TrainingInfoUpdated();
	}

	/// <summary>
	/// Starts a match against the computer: the training match of the current step, or a practice
	/// match against random cards once the training is over. Loads the match scene.
	/// </summary>
	public void StartMatchTraining()
	{
		Drop drop = new Drop();
		drop.training = true;
		drop.offline = true;
		drop.dateOfMatch = DateTime.Now;
		drop.userTrophy = EconomyManager.Instance.GetTrophy();
		drop.enemyTrophy = 0;
		drop.enemyUsername = "TRAINING";

		// The opponent is another summoner at the player's level.
		List<SummonerElement> summoners = DeckManager.Instance.GetAllSummoners();
		int playerSummoner = DeckManager.Instance.GetSelectedSummoner().idSummoner;
		List<SummonerElement> others = summoners.FindAll(x => x.idSummoner != playerSummoner);
		if (others.Count == 0)
			others = summoners;
		if (others.Count > 0)
			drop.enemySummonerID = others[UnityEngine.Random.Range(0, others.Count)].idSummoner;

		drop.droppedEnemyDeck = new DeckEnemy(BuildTrainingDeck());
		drop.droppedEnemyDeck.summonerLevel = DeckManager.Instance.summonerLevel;

		SetMatchInfo(drop);
		ScenesManager.Instance.LoadlLevel(matchScene);
	}

	/// <summary>
	/// New copies of the step's deck; otherwise cards of different breeds drawn at random, as many
	/// as the player's deck, each at the level of the player's card in the same place (or its top
	/// level when lower).
	/// </summary>
	private List<PedinaInfo> BuildTrainingDeck()
	{
		List<PedinaInfo> deck = new List<PedinaInfo>();
		if (!trainingInfo.end && trainingInfo.cm >= 0 && trainingInfo.cm < trainingDecks.Count && trainingDecks[trainingInfo.cm] != null)
		{
			foreach (PedinaInfo p in trainingDecks[trainingInfo.cm].pedineList)
			{
				if (p == null)
					continue;
				PedinaInfo copy = PedinaInfo.Clone(p);
				copy.UpgradeToLevel(copy.realLevel);
				deck.Add(copy);
			}
			return deck;
		}

		List<PedinaInfo> playerDeck = DeckManager.Instance.GetAllArmyInDeck();
		List<PedinaInfo> pool = DeckManager.Instance.GetAllArmyClones();
		pool.Shuffle();
		HashSet<Breed> breeds = new HashSet<Breed>();
		foreach (PedinaInfo p in pool)
		{
			if (deck.Count >= playerDeck.Count)
				break;
			if (!breeds.Add(p.breed))
				continue;
			int maxLevel = (p.evolutions != null ? p.evolutions.Count : 0) + 1;
			p.UpgradeToLevel(Mathf.Min(playerDeck[deck.Count].realLevel, maxLevel));
			deck.Add(p);
		}
		return deck;
	}
	#endregion
}
