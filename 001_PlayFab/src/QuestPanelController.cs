using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

/// <summary>
/// The quest panel of the story map, opened by QuestManager.QuestShown: one QuestBoxMatchPrefab per
/// match of the quest and one for its boss fight (played, next to play, not played), the quest's
/// award and, while the quest waits, the time left. Play starts the quest's next match; it is on
/// only when the next box is the selected one and the quest is not waiting.
/// </summary>
public class QuestPanelController : MonoBehaviour {

	public GameObject panel;
	public QuestBoxMatchPrefab boxPrefab;
	public Transform boxContainer;
	public GameObject buttonPlay;
	public TextMeshProUGUI textTimer;

	[Header("Award")]
	public ChestAnimatePrefab chestAward;
	public TextMeshProUGUI textRuneAward;

	private QuestElement quest;
	// UTC time the quest opens again; default when it is not waiting
	private DateTime unlockTime;
	private List<QuestBoxMatchPrefab> boxes = new List<QuestBoxMatchPrefab>();
	private List<QuestMatchElement> matches;
	private List<QuestBossFightElement> bossFights;

	void Awake()
	{
		matches = Resources.LoadAll(QuestManager.questMatchPath, typeof(QuestMatchElement)).Cast<QuestMatchElement>().ToList();
		bossFights = Resources.LoadAll(QuestManager.bossFightPath, typeof(QuestBossFightElement)).Cast<QuestBossFightElement>().ToList();
		panel.SetActive(false);
	}

	void OnEnable()
	{
		QuestManager.QuestShown += ShowQuest;
	}

	void OnDisable()
	{
		QuestManager.QuestShown -= ShowQuest;
	}

	/// <summary>
	/// date is the map's time for the quest (UTC): in the future it is the end of the wait.
	/// </summary>
	public void ShowQuest(QuestElement quest, string date)
	{
		this.quest = quest;
		unlockTime = default(DateTime);
		DateTime parsed;
		if (!string.IsNullOrEmpty(date) && DateTime.TryParse(date, out parsed) && parsed > DateTime.UtcNow)
		{
			unlockTime = parsed;
		}

		CleanBoxes();
		for (int i = 0; i < quest.listOfMatchId.Count; i++)
		{
			QuestMatchElement match = matches.Find(x => x.idMatch == quest.listOfMatchId[i]);
			if (match == null)
			{
				Debug.LogError("QUEST PANEL: match non trovato " + quest.listOfMatchId[i]);
				continue;
			}
			QuestBoxMatchPrefab box = CreateBox(i);
			box.SetInfo(match);
		}
		if (quest.bossfightName != DropBossfightQuest.BossFightName.none)
		{
			QuestBossFightElement boss = bossFights.Find(x => x.idMatch == quest.idBossFight);
			if (boss != null)
			{
				QuestBoxMatchPrefab box = CreateBox(quest.listOfMatchId.Count);
				box.SetInfo(boss);
			}
		}

		SetAward();

		// The next match starts selected.
		QuestBoxMatchPrefab next = boxes.Find(x => x.boxStatus == QuestBoxMatchPrefab.Status.NEXT_TO_PLAY);
		if (next != null)
		{
			MatchBoxSelected(next);
		}
		else
		{
			UpdatePlayButton();
		}

		panel.SetActive(true);
	}

	/// <summary>
	/// Only one box is selected at a time.
	/// </summary>
	public void MatchBoxSelected(QuestBoxMatchPrefab box)
	{
		foreach (QuestBoxMatchPrefab b in boxes)
		{
			b.SetNormal();
		}
		box.SetSelected();
		UpdatePlayButton();
	}

	public void ButtonPlayPressed()
	{
		if (!CanPlay())
		{
			return;
		}
		panel.SetActive(false);
		QuestManager.Instance.GoToQuest(quest);
	}

	public void ButtonClosePressed()
	{
		panel.SetActive(false);
		CleanBoxes();
		quest = null;
	}

	void Update()
	{
		if (quest == null || !panel.activeSelf)
		{
			return;
		}
		UpdatePlayButton();
	}

	// index i: before latestMatchIndex played, at it the next to play, after it not played
	private QuestBoxMatchPrefab CreateBox(int index)
	{
		QuestBoxMatchPrefab box = Instantiate(boxPrefab, boxContainer);
		box.gameObject.SetActive(true);
		box.controller = this;
		if (index < quest.latestMatchIndex)
		{
			box.SetBoxInCompletedMatchMode();
		}
		else if (index == quest.latestMatchIndex)
		{
			box.SetBoxInNextMatchMode();
		}
		else
		{
			box.SetBoxInNotPlayedMode();
		}
		boxes.Add(box);
		return box;
	}

	private void CleanBoxes()
	{
		foreach (QuestBoxMatchPrefab b in boxes)
		{
			Destroy(b.gameObject);
		}
		boxes.Clear();
	}

	private void SetAward()
	{
		if (chestAward != null)
		{
			chestAward.gameObject.SetActive(quest.chestType != ChestType.NONE);
			if (quest.chestType != ChestType.NONE)
			{
				chestAward.SetChestType(quest.chestType);
				chestAward.Close();
			}
		}
		if (textRuneAward != null)
		{
			textRuneAward.gameObject.SetActive(quest.runeNum > 0);
			textRuneAward.text = quest.runeNum.ToString();
		}
	}

	private bool IsWaiting()
	{
		return unlockTime != default(DateTime) && unlockTime > DateTime.UtcNow;
	}

	private bool CanPlay()
	{
		if (quest == null || quest.isQuestOver || IsWaiting())
		{
			return false;
		}
		QuestBoxMatchPrefab selected = boxes.Find(x => x.isSelected);
		return selected != null && selected.boxStatus == QuestBoxMatchPrefab.Status.NEXT_TO_PLAY;
	}

	// The countdown shows while the quest waits; e.g. 1 h 5 m 3 s left shows "1h 05m 03s".
	private void UpdatePlayButton()
	{
		buttonPlay.SetActive(CanPlay());
		if (IsWaiting())
		{
			TimeSpan ts = unlockTime.Subtract(DateTime.UtcNow);
			textTimer.text = string.Format("{0}h {1:00}m {2:00}s", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
		}
		else
		{
			textTimer.text = string.Empty;
		}
	}
}
