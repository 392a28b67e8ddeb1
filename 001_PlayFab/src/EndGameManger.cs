using System;
using TMPro;
using UnityEngine;

/// <summary>
/// The end of a match: completes the match's drop with its result and rewards, gives them, stores
/// the drop (MatchManager.SetMatchInfo, which also counts training and quest progress) and shows the
/// result screen, whose buttons lead back through GameManager.ExitGame / BackToMap.
/// winner is 1 when the player (left side) won, -1 when the computer or opponent did.
/// </summary>
public class EndGameManger : MonoBehaviour
{
	public static EndGameManger Instance;

	public GameObject winPanel;
	public GameObject losePanel;
	public TextMeshProUGUI softMoneyText;
	public TextMeshProUGUI hardMoneyText;
	public TextMeshProUGUI trophyText;

	void Awake()
	{
		Instance = this;
	}

	public void EndGame(int winner)
	{
		Drop drop = MatchManager.Instance.GetMatchInfo();
		drop.win = winner;
		drop.dateOfMatch = DateTime.Now;

		// The tutorial pays its own drop only (none on a replay) and counts on no leaderboard.
		bool tutorial = GameManager.Instance is GameManagerTutorial;
		int trophyChange = 0;
		if (winner == 1)
		{
			GiveRewards(drop, tutorial);
			trophyChange = drop.trophyWinLose;
		}
		else
		{
			drop.droppedSoftMoney = drop.droppedHardMoney = 0;
			drop.droppedChest = ChestType.NONE;
			trophyChange = -EconomyManager.Instance.CalculateLostTrophy(drop);
		}

		PlayFabManager pfm = PlayFabManager.Instance;
		if (!tutorial && !drop.training && !drop.friend && pfm != null && !pfm.offlineMode && pfm.playerStatistics != null)
			pfm.TrackLeaderboardStat(trophyChange, Mathf.Max(0, EconomyManager.Instance.GetTrophy() + trophyChange));

		MatchManager.Instance.SetMatchInfo(drop);
		SaveManager.Instance.SaveMatchLog(MatchLogObject.SetDropForMatchLog(drop));
		ShowResult(drop, trophyChange);
	}

	// A win gives the arena's money and the next chest of the reward progression, if a slot is free;
	// the tutorial gives what its drop holds.
	void GiveRewards(Drop drop, bool tutorial)
	{
		int arena = EconomyManager.Instance.GetCurrentArena();
		EconomyRewardElement reward = tutorial ? null : EconomyManager.Instance.economyReward;
		if (drop.droppedSoftMoney == 0 && reward != null && reward.softMoneyMaxReach.Count >= arena)
			drop.droppedSoftMoney = reward.softMoneyMaxReach[arena - 1];
		if (drop.droppedHardMoney == 0 && reward != null && reward.hardMoneyMaxReach.Count >= arena)
			drop.droppedHardMoney = reward.hardMoneyMaxReach[arena - 1];

		if (drop.droppedSoftMoney > 0)
			EconomyManager.Instance.AddSoftMoney(drop.droppedSoftMoney, true);
		PlayFabManager pfm = PlayFabManager.Instance;
		if (drop.droppedHardMoney > 0 && pfm != null && !pfm.offlineMode)
			pfm.AddHardMoney(drop.droppedHardMoney, r => EconomyManager.EconomyStatusUpdated(), e => Debug.LogError(e.ErrorMessage));
		else
			drop.droppedHardMoney = 0;

		if (!tutorial && drop.droppedChest == ChestType.NONE && GameUtility.chest != null && GameUtility.chest.isActive)
			drop.droppedChest = GameUtility.chest.GetNextDroppableChest();
		if (drop.droppedChest != ChestType.NONE && GameUtility.chest != null && GameUtility.chest.isActive)
			GameUtility.chest.AddNewChest(drop.droppedChest, arena);
	}

	void ShowResult(Drop drop, int trophyChange)
	{
		if (winPanel != null) winPanel.SetActive(drop.win == 1);
		if (losePanel != null) losePanel.SetActive(drop.win != 1);
		if (softMoneyText != null) softMoneyText.text = drop.droppedSoftMoney.ToString();
		if (hardMoneyText != null) hardMoneyText.text = drop.droppedHardMoney.ToString();
		if (trophyText != null) trophyText.text = trophyChange.ToString("+#;-#;0");
	}
}
