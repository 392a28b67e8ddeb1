using System;
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// The story map's quests and stories: the quest assets (Resources/Quests, their matches in
/// Resources/QuestMatch and boss fights in Resources/BossFight) with the player's progress, saved
/// as JSON in PlayerPrefs "quest_info" (StoredQuestInfoWrapper). Starts a quest's next match and
/// records its win.
/// </summary>
public class QuestManager : MonoBehaviour
{
	public static QuestManager Instance;

	/// <summary>
	/// Raised by ShowQuest with the quest and its completion date (empty when none), for the quest
	/// panel.
	/// </summary>
	public static Action<QuestElement, string> QuestShown = delegate (QuestElement quest, string date) { };
	/// <summary>
	/// Raised by GoToStory with the story id, for the screen that tells it.
	/// </summary>
	public static Action<int> StoryShown = delegate (int idStoria) { };

	public const string questsPath = "Quests";
	public const string questMatchPath = "QuestMatch";
	public const string bossFightPath = "BossFight";
	private const string questKey = "quest_info";

	/// <summary>
	/// Hours after a quest is completed before the next one opens.
	/// </summary>
	public float hoursToFinish = 24f;
	/// <summary>
	/// Hours between two plays of a side quest.
	/// </summary>
	public float hoursToFinishSide = 24f;

	private List<QuestElement> quests = new List<QuestElement>();
	private List<QuestMatchElement> matches = new List<QuestMatchElement>();
	private List<QuestBossFightElement> bossFights = new List<QuestBossFightElement>();
	private StoredQuestInfoWrapper stored = new StoredQuestInfoWrapper();
	/// <summary>
	/// The quest whose match is being played.
	/// </summary>
	private int currentQuestId = -1;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);

		quests = Resources.LoadAll(questsPath, typeof(QuestElement)).Cast<QuestElement>().ToList();
		matches = Resources.LoadAll(questMatchPath, typeof(QuestMatchElement)).Cast<QuestMatchElement>().ToList();
		bossFights = Resources.LoadAll(bossFightPath, typeof(QuestBossFightElement)).Cast<QuestBossFightElement>().ToList();

		string json = PlayerPrefs.GetString(questKey, string.Empty);
		if (json.Length > 0)
			stored.FromJSON(json);
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	private void Save()
	{
		PlayerPrefs.SetString(questKey, stored.ToJSON());
		PlayerPrefs.Save();
	}

	private StoredQuestInfo GetStored(int idQuest)
	{
		StoredQuestInfo sqi = stored.listOfStoredQuest.Find(x => x.id == idQuest);
		if (sqi == null)
		{
			sqi = new StoredQuestInfo();
			sqi.id = idQuest;
			stored.listOfStoredQuest.Add(sqi);
		}
		return sqi;
	}

	#region QUEST
	/// <summary>
	/// A copy of the quest with the player's progress, or null for an unknown id.
	/// </summary>
	public QuestElement GetQuestInfoById(int idQuest)
	{
		QuestElement asset = quests.Find(x => x.idQuest == idQuest);
		if (asset == null)
			return null;
		QuestElement quest = QuestElement.Clone(asset);
		StoredQuestInfo sqi = stored.listOfStoredQuest.Find(x => x.id == idQuest);
		if (sqi != null)
			quest.AddStoredInfo(sqi);
		return quest;
	}

	/// <summary>
	/// Starts the side quest's countdown now (UTC, as the map compares it).
	/// </summary>
	public void SetDateForQuest(int idQuest)
	{
		GetStored(idQuest).d = DateTime.UtcNow.ToString();
		Save();
	}

	/// <summary>
	/// Puts a replayable quest back to its first match, award not taken; its date stays.
	/// </summary>
	public QuestElement ResetQuest(QuestElement quest)
	{
		quest.latestMatchIndex = 0;
		quest.awardEarned = false;
		StoredQuestInfo sqi = GetStored(quest.idQuest);
		sqi.indx = 0;
		sqi.aW = false;
		Save();
		return quest;
	}

	public void ShowQuest(QuestElement quest, string date)
	{
		QuestShown(quest, date);
	}

	/// <summary>
	/// Plays the quest's next match (its boss fight after the last one): its drop goes to the
	/// MatchManager and the match scene is loaded. A finished quest has nothing to play.
	/// </summary>
	public void GoToQuest(QuestElement quest)
	{
		if (quest == null || quest.isQuestOver)
			return;

		Drop drop = null;
		if (quest.latestMatchIndex < quest.listOfMatchId.Count)
		{
			QuestMatchElement match = matches.Find(x => x.idMatch == quest.listOfMatchId[quest.latestMatchIndex]);
			if (match != null)
				drop = BuildMatchDrop(match);
		}
		else
		{
			QuestBossFightElement boss = bossFights.Find(x => x.idMatch == quest.idBossFight);
			if (boss != null)
				drop = BuildBossFightDrop(boss);
		}
		if (drop == null)
		{
			Debug.LogError("QUEST MANAGER: match non trovato per la quest " + quest.idQuest);
			return;
		}

		drop.dateOfMatch = DateTime.Now;
		drop.userTrophy = EconomyManager.Instance.GetTrophy();
		currentQuestId = quest.idQuest;

		MatchManager.Instance.SetMatchInfo(drop);
		ScenesManager.Instance.LoadlLevel(MatchManager.matchScene);
	}

	private Drop BuildMatchDrop(QuestMatchElement match)
	{
		Drop drop;
		if (match.matchType == QuestMatchElement.Type.ORDE)
		{
			DropOrdeQuest orde = new DropOrdeQuest();
			orde.pedinaOrde = QuestMatchElement.PrepareEnemyDeckOrde(match.deck);
			// Without a set count, the waves are as many as the highest wave number.
			orde.numOfOndate = match.dropOrde != null && match.dropOrde.numOfOndate > 0 ? match.dropOrde.numOfOndate : orde.pedinaOrde.Select(x => x.ordataNum).DefaultIfEmpty(0).Max();
			orde.droppedEnemyDeck = QuestMatchElement.PrepareEnemyDeck(match.deck, match.matchType);
			CopyReward(match.dropOrde, orde);
			drop = orde;
		}
		else
		{
			DropElementQuest element = new DropElementQuest();
			element.droppedEnemyDeck = QuestMatchElement.PrepareEnemyDeck(match.deck, match.matchType);
			CopyReward(match.drop, element);
			drop = element;
		}
		drop.enemySummonerID = match.deck.idSummoner;
		drop.enemyUsername = LanguageManager.Instance.GetTextValue("MATCH_TITLE_" + match.idMatch);
		drop.walls = match.walls;
		return drop;
	}

	private Drop BuildBossFightDrop(QuestBossFightElement boss)
	{
		DropBossfightQuest drop = new DropBossfightQuest();
		drop.bossFightName = boss.bossFightName;
		drop.diffLevel = boss.difficulty;
		drop.pBreed = boss.pBreed;
		drop.pElement = boss.pElement;
		drop.summonerHealth = boss.summonerHealt;
		drop.droppedEnemyDeck = QuestBossFightElement.PrepareEnemyDeck(QuestMatchElement.PrepareEnemyDeck(boss.deck, QuestMatchElement.Type.NORMAL));
		drop.enemySummonerID = boss.deck.idSummoner;
		drop.enemyUsername = LanguageManager.Instance.GetTextValue("BOSS_FIGHT_" + boss.idMatch);
		drop.walls = boss.walls;
		CopyReward(boss.drop, drop);
		return drop;
	}

	/// <summary>
	/// The reward on offer comes from the quest asset, which is not changed.
	/// </summary>
	private void CopyReward(Drop from, Drop to)
	{
		if (from == null)
			return;
		to.droppedSoftMoney = from.droppedSoftMoney;
		to.droppedHardMoney = from.droppedHardMoney;
		to.droppedChest = from.droppedChest;
	}

	/// <summary>
	/// A won quest match moves its quest on. After the last stage the quest is over: its date is
	/// written (UTC, the map counts the next quest's wait from it) and its award, the chest and the
	/// runes of the quest, is given.
	/// </summary>
	public void QuestMatchWon()
	{
		QuestElement quest = GetQuestInfoById(currentQuestId);
		currentQuestId = -1;
		if (quest == null || quest.isQuestOver)
			return;

		StoredQuestInfo sqi = GetStored(quest.idQuest);
		sqi.indx = quest.latestMatchIndex + 1;
		quest.latestMatchIndex = sqi.indx;
		if (quest.isQuestOver)
		{
			sqi.d = DateTime.UtcNow.ToString();
			if (!sqi.aW)
			{
				sqi.aW = true;
				GiveAward(quest);
			}
		}
		Save();
	}

	private void GiveAward(QuestElement quest)
	{
		if (quest.chestType != ChestType.NONE && GameUtility.chest != null)
			GameUtility.chest.AddNewChest(quest.chestType, EconomyManager.Instance.GetCurrentArena());

		if (quest.runeNum > 0)
		{
			RuneElement rune = DeckManager.Instance.GetRuneCloneByElement(quest.typeOfRune);
			if (rune == null)
				return;
			Chest runes = new Chest();
			for (int i = 0; i < quest.runeNum; i++)
				runes.runeList.Add(rune);
			DeckManager.Instance.AddChestExtracted(runes);
		}
	}
	#endregion

	#region STORY
	/// <summary>
	/// idStoria when that story has been seen, -1 otherwise.
	/// </summary>
	public int GetStoryInfoById(int idStoria)
	{
		return stored.listOfStoredStory.Contains(idStoria) ? idStoria : -1;
	}

	/// <summary>
	/// Marks the story as seen and asks for it to be told.
	/// </summary>
	public void GoToStory(int idStoria)
	{
		if (!stored.listOfStoredStory.Contains(idStoria))
		{
			stored.listOfStoredStory.Add(idStoria);
			Save();
		}
		StoryShown(idStoria);
	}
	#endregion
}
