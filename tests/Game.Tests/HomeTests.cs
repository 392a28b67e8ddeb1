/*
 * The tests seed a player past the tutorial and boot to Home. They play matches ended at once
 * through GameManager.finePartita, then check the top bar, the chest slots and the saved economy.
 * Other tests tap each Home button and record the loaded scenes, read the news badge, and call the
 * review popup directly with review dates set by hand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Home after a match and at login: the reward, the buttons, the news badge and the review popup.
public class HomeTests : GameTest
{
	// A player past the tutorial, on Home.
	static void Home(string training = "{\"cm\":0,\"end\":false}")
	{
		// With "tutorial_info" set, the boot goes to Home rather than the tutorial. The training
		// value can be replaced by a caller.
		SavedOnServer(new Dictionary<string, string> { { "summoner_info", Summoner(1) }, { "tutorial_info", "1" }, { "training_info", training } });
		Assert.Equal("Home_Scene", Boot());
	}

	// A match from that Home button, ended at once with the player's win (1) or loss (-1), then the result's exit.
	static Drop Match(string button, int winner)
	{
		Play("tap " + button);
		GameManager.Instance.finePartita(winner);
		// The drop is read before the exit tap, because after the exit the match info's win is
		// back to 0.
		Drop drop = MatchManager.Instance.GetMatchInfo();
		Play(winner == 1 ? "tap Canvas/Win/Exit" : "tap Canvas/Lose/Exit");
		Play("wait 3");
		return drop;
	}

	[Fact]
	public void AWonMatchCountsItsDropIntoTheTopBarAndASlotOnce()
	{
		Home();
		int coins = EconomyManager.Instance.GetSoftMoney();
		Drop drop = Match("Canvas/TrainingWidget", 1);
		Assert.True(drop.droppedSoftMoney > 0 && drop.droppedChest != ChestType.NONE);
		string screen = Play("show");
		Assert.Contains("textSoftMoney: " + (coins + drop.droppedSoftMoney), screen);
		// A won chest shows an open button in the first chest slot.
		Assert.Contains("Slot0/buttonOpen/textOpen", screen);
		// The coins in the saved economy must match the top bar: coins + dropped soft money.
		Assert.Equal(coins + drop.droppedSoftMoney, new EconomyInfoWrapper().FromJSON(PlayerPrefs.GetString("economy_infos")).sm);
		Assert.Equal(0, MatchManager.Instance.GetMatchInfo().win);

		Host.Quit();
		EngineLoop.Reset();
		Assert.Equal("Home_Scene", Boot());
		// After a reboot, win is still 0 and the coins have not grown, so the drop is counted only
		// once.
		Assert.Equal(0, MatchManager.Instance.GetMatchInfo().win);
		Assert.Contains("textSoftMoney: " + (coins + drop.droppedSoftMoney), Play("show"));
	}

	[Fact]
	public void ALostMatchBringsNoCoinsAndAPracticeMatchLeavesTheTopBarAsTheEconomy()
	{
		Home();
		int coins = EconomyManager.Instance.GetSoftMoney();
		Match("Canvas/TrainingWidget", -1);
		Assert.Equal(coins, EconomyManager.Instance.GetSoftMoney());
		// A loss brings no coins and puts no chest in the slots.
		Assert.Empty(GameUtility.chest.notFreeChestList);

		// After the training a practice match pays the arena's money; its drop is not shown, the top bar holds the total.
		MatchManager.Instance.trainingInfo.end = true;
		Match("Canvas/TrainingCamp", 1);
		ScenesManager.Instance.LoadlLevel("Home_Scene");
		Play("wait 3");
		Assert.True(EconomyManager.Instance.GetSoftMoney() > coins);
		Assert.Contains("textSoftMoney: " + EconomyManager.Instance.GetSoftMoney(), Play("show"));
	}

	[Fact]
	public void EachHomeButtonOpensItsSceneOrPopup()
	{
		Home("{\"cm\":6,\"end\":true}");
		List<string> loaded = new List<string>();
		// Every loaded scene name is appended. The last one is the scene the latest tap opened.
		SceneManager.sceneLoaded += (s, m) => loaded.Add(s.name);
		foreach (string[] tap in new[] { new[] { "Canvas/Leaderboard", "Leaderboard_Scene" }, new[] { "Canvas/MatchLog", "LogMatch_Scene" },
			new[] { "Canvas/Deck", "Deck_Scene" }, new[] { "Canvas/UserInfoPanel/textSoftMoney", "Store_Scene" } })
		{
			Play("tap " + tap[0]);
			Assert.Equal(tap[1], loaded[loaded.Count - 1]);
			ScenesManager.Instance.LoadlLevel("Home_Scene");
			Play("wait 1");
		}
		// ArenaInfo opens a panel on Home, not a scene.
		Play("tap Canvas/ArenaInfo");
		Assert.True(UnityEngine.Object.FindObjectOfType<HomeGuiController>().arenaInfoPanel.activeSelf);
	}

	[Fact]
	public void TheSummonerSelectionOffersSelectForTheSavedSummoner()
	{
		Home();
		Play("tap Canvas/UserInfoPanel/imageSummoner");
		Assert.Contains("scene: SummonerSelection_Scene", Play("tap Canvas/PopupSummoner/Summoner/Change"));
		Assert.Contains("button Canvas/Select", Play("show"));
		Assert.Contains("scene: Home_Scene", Play("tap Canvas/Select"));
		Assert.Equal(1, SaveManager.Instance.LoadSummonerInfo().id);
	}

	[Fact]
	public void TheNewsBadgeCountsTheTitlesNewsLessTheSeenAndTheTapOpensItsAddress()
	{
		Home();
		Assert.Contains("text Canvas/News/numOfNews: 2", Play("show"));
		Play("tap Canvas/News");
		// The tap stores the 2 news items as seen and opens the news address, so the badge goes.
		Assert.Equal(2, SaveManager.Instance.GetWebNews());
		Assert.Equal("https://example.com/news", Application.openedUrls[Application.openedUrls.Count - 1]);
		Assert.DoesNotContain("numOfNews", Play("show"));
	}

	[Fact]
	public void TheReviewComesADayAfterTheFirstSaveAndNeverAfterAnAnswer()
	{
		Home();
		PopupController popups = UnityEngine.Object.FindObjectOfType<PopupController>();
		popups.ShowPopupReview();
		// The first call only records a date, with no popup. A second call on the same day still
		// shows nothing.
		Assert.False(popups.popupReview.canvas.activeSelf);
		Assert.NotEqual("", SaveManager.Instance.GetReviewData());
		popups.ShowPopupReview();
		Assert.False(popups.popupReview.canvas.activeSelf);

		// A date two days back is past the one-day wait, so the popup shows.
		SaveManager.Instance.SetReviewStatus(DateTime.UtcNow.AddDays(-2).ToString());
		popups.ShowPopupReview();
		Assert.True(popups.popupReview.canvas.activeSelf);
		Play("tap Canvas/PopupReview/canvas/No");
		Assert.False(popups.popupReview.canvas.activeSelf);
		// After a "No" answer the popup never shows again.
		popups.ShowPopupReview();
		Assert.False(popups.popupReview.canvas.activeSelf);
	}
}
