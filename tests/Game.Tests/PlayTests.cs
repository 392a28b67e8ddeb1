/*
 * Drives a brand-new player through the game's text commands, from first boot to a finished
 * training match, then boots again on the same device. Each step checks the screen listing that
 * Play returns, the active scene or a manager's state, so later steps depend on the scenes that
 * earlier taps reached.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The start's --play commands, as a new player types them.
public class PlayTests : GameTest
{
	[Fact]
	public void NewPlayerSkipsTheTutorialChoosesASummonerAndPlaysATrainingFromHome()
	{
		Assert.Equal("Tutorial_Parte_3", Boot());
		string screen = Play("show");
		Assert.Contains("button Canvas/SkipTutorial", screen);
		// A tap on a path with no object only reports it, and the scene stays the same.
		Assert.Contains("nothing at Canvas/Nowhere", Play("tap Canvas/Nowhere"));
		Assert.Equal("Tutorial_Parte_3", ActiveScene);

		Play("tap NotificationManager/NotificationCanvas/Dialogue");
		// Carriage returns are dropped so the final scene line matches whatever line endings the
		// host writes.
		Assert.EndsWith("scene: SummonerSelection_Scene\n", Play("tap Canvas/SkipTutorial").Replace("\r", ""));
		// No summoner saved yet: Select waits for a pick.
		Assert.DoesNotContain("button Canvas/Select", Play("show"));
		Play("tap Canvas/Summoner_2");
		Assert.EndsWith("scene: Home_Scene\n", Play("tap Canvas/Select").Replace("\r", ""));
		Assert.Equal(2, DeckManager.Instance.GetSelectedSummoner().idSummoner);
		screen = Play("show");
		Assert.Contains("text Canvas/UserInfoPanel/levelSummoner: 1", screen);
		Assert.Contains("text Canvas/TrainingWidget/TextCompletedStep: 0/6", screen);

		Play("tap Canvas/TrainingWidget");
		Assert.Equal(MatchManager.matchScene, ActiveScene);
		int turn;
		screen = PlayToTheResult(out turn);
		Drop drop = MatchManager.Instance.GetMatchInfo();
		// A result other than 0 and more than two turns show that the match was played out and did
		// not stop early.
		Assert.True(drop.training && drop.win != 0 && turn > 2, "the match was played to its end");
		Assert.Contains(drop.win == 1 ? "button Canvas/Win/Exit" : "button Canvas/Lose/Exit", screen);

		Play(drop.win == 1 ? "tap Canvas/Win/Exit" : "tap Canvas/Lose/Exit");
		Assert.Equal("Home_Scene", ActiveScene);
		// Only a win moves the training progress from 0/6 to 1/6.
		Assert.Contains("text Canvas/TrainingWidget/TextCompletedStep: " + (drop.win == 1 ? "1/6" : "0/6"), Play("show"));

		// The next launch on this device: the same account, straight to Home.
		string account = PlayFabManager.Instance.PlayFabId;
		// Quitting and resetting the loop act as a fresh launch, and the account id must survive
		// it.
		Host.Quit();
		EngineLoop.Reset();
		Assert.Equal("Home_Scene", Boot());
		Assert.Equal(account, PlayFabManager.Instance.PlayFabId);
	}
}
