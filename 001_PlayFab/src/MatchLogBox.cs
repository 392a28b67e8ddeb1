using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

/// <summary>
/// One row of the match log: result, date, trophies won or lost, the chest, and both players with
/// summoner, level, trophies and deck. A tap on a unit opens its info; a tap on an online enemy
/// opens their profile (PopupLogController).
/// </summary>
public class MatchLogBox : MonoBehaviour
{
	[Header("Partita")]
	public GameObject winBanner;
	public GameObject loseBanner;
	public TextMeshProUGUI matchDate;
	public TextMeshProUGUI trophyWinLose;
	public GameObject chestIcon;

	[Header("Utente")]
	public TextMeshProUGUI userName;
	public TextMeshProUGUI userTrophy;
	public TextMeshProUGUI userSummonerLevel;
	public Image userSummonerAvatar;
	public List<Image> userDeck;

	[Header("Avversario")]
	public TextMeshProUGUI enemyName;
	public TextMeshProUGUI enemyTrophy;
	public TextMeshProUGUI enemySummonerLevel;
	public Image enemySummonerAvatar;
	public List<Image> enemyDeck;
	public Button enemyProfileButton;

	private MatchLogObject matchLog;
	private PopupLogController popupLog;

	public void SetLogInfo(MatchLogObject log)
	{
		matchLog = log;
		popupLog = FindObjectOfType<PopupLogController>();

		winBanner.SetActive(log.win == 1);
		loseBanner.SetActive(log.win == -1);

		DateTime date;
		matchDate.text = DateTime.TryParse(log.matchData, out date) ? date.ToString("g") : log.matchData;

		// A win shows the trophies gained; a loss the ones taken away, never more than the player had.
		if (log.win == 1)
			trophyWinLose.text = "+" + Mathf.Abs(log.trophyWinLose);
		else if (log.win == -1)
			trophyWinLose.text = "-" + Mathf.Min(Mathf.Abs(log.trophyWinLose), Mathf.Max(0, log.userTrophy));
		else
			trophyWinLose.text = "0";

		chestIcon.SetActive(log.droppedChest != ChestType.NONE);

		userName.text = log.userName.ToUpper();
		userTrophy.text = log.userTrophy.ToString();
		SetSummoner(userSummonerAvatar, userSummonerLevel, log.userSummonerId, log.userSummonerLevel);
		SetDeck(userDeck, log.userDeck);

		enemyName.text = log.enemyUsername.ToUpper();
		enemyTrophy.text = log.enemyTrophy.ToString();
		SetSummoner(enemySummonerAvatar, enemySummonerLevel, log.enemySummonerId, log.enemySummonerLevel);
		SetDeck(enemyDeck, log.enemyDeck);

		// Only a real online opponent has a profile to show.
		bool hasProfile = !log.offline && !string.IsNullOrEmpty(log.enemyPlayfabId);
		enemyProfileButton.interactable = hasProfile;
		enemyProfileButton.onClick.RemoveAllListeners();
		if (hasProfile)
			enemyProfileButton.onClick.AddListener(ShowEnemyProfile);
	}

	public void Enable()
	{
		gameObject.SetActive(true);
	}

	private void ShowEnemyProfile()
	{
		if (popupLog != null)
			popupLog.SearchUser(matchLog.enemyPlayfabId);
	}

	private void SetSummoner(Image avatar, TextMeshProUGUI level, int summonerId, int summonerLevel)
	{
		SummonerElement summoner = DeckManager.Instance.GetSummonerInfoById(summonerId);
		if (summoner != null)
			avatar.sprite = summoner.avatarSmall;
		level.text = LanguageManager.Instance.GetTextValue("MATCHLOG_SUMMONER_LEVEL") + " " + summonerLevel;
	}

	// Each slot shows the unit at the level it had in the match; a slot with no unit is hidden.
	private void SetDeck(List<Image> slots, MatchDeckLog deck)
	{
		for (int i = 0; i < slots.Count; i++)
		{
			PedinaInfo pedina = null;
			if (deck != null && deck.deck != null && i < deck.deck.Count)
				pedina = DeckManager.Instance.GetArmyCloneByCharacterId(deck.deck[i].characterId);

			slots[i].gameObject.SetActive(pedina != null);
			if (pedina == null)
				continue;

			int maxLevel = (pedina.evolutions != null ? pedina.evolutions.Count : 0) + 1;
			pedina.UpgradeToLevel(Mathf.Min(deck.deck[i].level, maxLevel));

			if (pedina.avatarsDeck != null && pedina.avatarsDeck.Count > 0)
				slots[i].sprite = pedina.avatarsDeck[Mathf.Min(pedina.evo, pedina.avatarsDeck.Count - 1)];

			TextMeshProUGUI level = slots[i].GetComponentInChildren<TextMeshProUGUI>(true);
			if (level != null)
				level.text = pedina.realLevel.ToString();

			Button button = slots[i].GetComponent<Button>();
			if (button != null)
			{
				button.onClick.RemoveAllListeners();
				button.onClick.AddListener(() => ShowPedina(pedina));
			}
		}
	}

	private void ShowPedina(PedinaInfo pedina)
	{
		if (popupLog != null)
			popupLog.ShowPedinaInfo(pedina);
	}
}
