/*
 * The tests seed a trained player and open LogMatch_Scene from Home. Rows reads the MatchLogBox
 * components under the controller's content in display order. One test plays a practice match to
 * its end and finds its row. The other writes a match_log to PlayerPrefs with an online opponent
 * created on the server, then checks the order and which rows open a profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

public class MatchLogTests : GameTest
{
	/// <summary>
	/// Path prefix of a cloned log row in the show dump.
	/// </summary>
	const string row = "Canvas/Content/Row(Clone)/";

	static void Trained()
	{
		// A finished training ("end": true) gives Home its training camp and match log.
		SavedOnServer(new Dictionary<string, string> { { "summoner_info", Summoner(1) }, { "training_info", "{\"cm\":6,\"end\":true}" } });
	}

	static List<MatchLogBox> Rows()
	{
		Transform content = UnityEngine.Object.FindObjectOfType<MatchLogController>().content;
		return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<MatchLogBox>()).ToList();
	}

	[Fact]
	public void APlayedMatchIsListedAndItsRowOpensAUnit()
	{
		Trained();
		Assert.Equal("Home_Scene", Boot());
		Assert.Contains("scene: LogMatch_Scene", Play("tap Canvas/MatchLog"));
		Assert.True(UnityEngine.Object.FindObjectOfType<MatchLogController>().matchNoLog.activeSelf);
		Assert.Empty(Rows());
		Assert.Contains("scene: Home_Scene", Play("tap Canvas/Back"));

		// A practice match played to its end
		Play("tap Canvas/TrainingCamp");
		int turns;
		string screen = PlayToTheResult(out turns);
		Drop drop = MatchManager.Instance.GetMatchInfo();
		// The practice match must have ended in a win (1) or a loss (-1), not 0.
		Assert.NotEqual(0, drop.win);
		Play(drop.win == 1 ? "tap Canvas/Win/Exit" : "tap Canvas/Lose/Exit");
		Play("tap Canvas/Home");

		Play("tap Canvas/MatchLog");
		screen = Play("show");
		MatchLogBox box = Assert.Single(Rows());
		Assert.Equal(drop.win == 1, box.winBanner.activeSelf);
		Assert.Equal(drop.win == -1, box.loseBanner.activeSelf);
		Assert.Contains("text " + row + "enemyName: TRAINING", screen);
		Assert.Contains("text " + row + "userName: MARS", screen);
		// The practice opponent has no account, so its profile button is off.
		Assert.Contains("button " + row + "enemyProfileButton (off)", screen);
		Assert.False(UnityEngine.Object.FindObjectOfType<MatchLogController>().matchNoLog.activeSelf);

		Play("tap " + row + "userDeck0");
		Assert.Contains("text Canvas/PopupPedina/armyName: GOBLIN", Play("show"));
	}

	// An opponent met online, with a name on the server.
	static string Opponent()
	{
		string id = null;
		PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = "opponent", CreateAccount = true }, r =>
			PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = "Rival" }, u => id = r.PlayFabId, null), null);
		Assert.True(EngineLoop.RunUntil(() => id != null, 10));
		return id;
	}

	static MatchLogObject Match(string enemy, int daysAgo)
	{
		// The date is stored as local time text, daysAgo days before now.
		return new MatchLogObject { enemyUsername = enemy, matchData = DateTime.Now.AddDays(-daysAgo).ToString() };
	}

	[Fact]
	public void TheLogListsNewestFirstAndOnlyAnOnlineOpponentOpensAProfile()
	{
		MatchLogObject online = Match("Rival", 1);
		online.offline = false;
		online.enemyPlayfabId = Opponent();
		Trained();
		MatchLogWrapper log = new MatchLogWrapper();
		// The stored order is Middle, Oldest, then the newest (online). The list must still show
		// RIVAL first, so rows follow the dates, not the stored order.
		log.listOfMatchLog.AddRange(new[] { Match("Middle", 2), Match("Oldest", 3), online });
		PlayerPrefs.SetString("match_log", log.ToJSON());
		Assert.Equal("Home_Scene", Boot());

		Play("tap Canvas/MatchLog");
		List<MatchLogBox> rows = Rows();
		Assert.Equal(new[] { "RIVAL", "MIDDLE", "OLDEST" }, rows.Select(r => r.enemyName.text));
		Assert.False(rows[1].enemyProfileButton.IsInteractable());

		rows[0].enemyProfileButton.onClick.Invoke();
		// The global:: prefix reaches the Play type, because inside this class Play alone names
		// the inherited method.
		global::Play.Settle();
		Assert.Contains("text Canvas/PopupUserInfo/Profile/username: RIVAL", Play("show"));
		Play("tap Canvas/PopupUserInfo/Close");
		Assert.DoesNotContain("PopupUserInfo", Play("show"));
	}
}
