/*
 * Tests the leaderboard overlay, profile popups, name search, friends and Facebook linking against
 * a local server. Played logs in as a given device, creating the account if needed, then stores a
 * name, two statistics and a public army, and waits until all three calls have answered. The last
 * login before Boot is the player's own device, so the session then belongs to the player. Home
 * seeds four accounts and boots a trained player to Home, and Rows reads a chart's names from the
 * screen listing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

// The leaderboard overlay, profiles and player search, friends and Facebook, through the start's --play commands.
public class SocialTests : GameTest
{
	const string Profile = "LeaderboardCanvas/PopupUserInfo/Profile/";

	// A player of the server, from their own device: their name, trophies, weekly trophies and a public deck (Deneb, Goblin).
	static void Played(string device, string name, int trophies, int weekly)
	{
		// done counts the three update callbacks, which are only sent from inside the login's
		// success callback.
		int done = 0;
		string army = "{\"storedArmyList\":[{\"id\":5,\"lv\":1,\"d\":true,\"dp\":0},{\"id\":1,\"d\":true,\"dp\":1},{\"id\":2,\"dp\":-1}]}";
		PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = device, CreateAccount = true }, r => {
			PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = name }, u => done++, null);
			PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new List<StatisticUpdate> {
				new StatisticUpdate { StatisticName = "Global Leaderboard", Value = trophies }, new StatisticUpdate { StatisticName = "Weekly Tournament", Value = weekly } } }, u => done++, null);
			PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = new Dictionary<string, string> { { "army_info", army } }, Permission = UserDataPermission.Public }, u => done++, null);
		}, null);
		// Waits until all three writes have answered, so that later logins see the seeded data.
		Assert.True(EngineLoop.RunUntil(() => done == 3, 10));
	}

	// Alice, Bob and Carl played; the player (Hero, 40 trophies, training over) is on Home.
	static void Home()
	{
		Played("device-Alice", "Alice", 120, 12);
		Played("device-Bob", "Bob", 75, 30);
		Played("device-Carl", "Carl", 20, 8);
		// The own device goes last, so the client is still logged in as the player when Boot runs.
		Played(SystemInfo.deviceUniqueIdentifier, "Hero", 40, 5);
		SavedOnServer(new Dictionary<string, string> { { "training_info", "{\"cm\":6,\"end\":true}" }, { "summoner_info", Summoner(1) } });
		Assert.Equal("Home_Scene", Boot());
	}

	// The names of a chart's rows, top first.
	static string[] Rows(string screen, string chart)
	{
		string start = "text LeaderboardCanvas/" + chart + "/Chart/Row(Clone)/nome: ";
		// The screen order is kept, so the array runs from the top row down; each name is trimmed
		// after the prefix.
		return screen.Split('\n').Where(l => l.StartsWith(start)).Select(l => l.Substring(start.Length).Trim()).ToArray();
	}

	[Fact]
	public void TheGlobalBoardListsThePlayersByTrophiesWithoutThoseUnder30AndTheWeeklyTabTheWeeklyBoard()
	{
		Home();
		Play("tap Canvas/Leaderboard");
		string screen = Play("show");
		// Global trophies of 120, 75 and 40 give this order, and the player's row shows position
		// 3; the fourth account, with 20, is left out for being under 30.
		Assert.Equal(new[] { "Alice", "Bob", "Hero" }, Rows(screen, "Global"));
		Assert.Contains("Row(Clone)/posizione: 3", screen);
		Play("tap LeaderboardCanvas/TabFriends");
		Play("tap LeaderboardCanvas/TabWeekly");
		// The weekly board is drawn into the same Global chart, sorted by weekly trophies 30, 12,
		// 8 and 5; it keeps the account with 8, so values under 30 are not hidden here.
		Assert.Equal(new[] { "Bob", "Alice", "Carl", "Hero" }, Rows(Play("show"), "Global"));
		Play("tap LeaderboardCanvas/Close");
		Assert.DoesNotContain("LeaderboardCanvas", Play("show"));
		// The top bar's trophies open it too
		Play("tap Canvas/UserInfoPanel/textTropy");
		Assert.Contains("button LeaderboardCanvas/Close", Play("show"));
	}

	// Outside the top 100, the player's row follows a spacer with the page around them; who has under 30 is hidden there too.
	[Fact]
	public void APlayerOutsideTheTopPageIsJoinedAfterASpacer()
	{
		// A hundred accounts score 100 to 199 and fill the top page.
		for (int i = 0; i < 100; i++)
			Played("device-Top" + i, "Top" + i, 100 + i, 0);
		Played("device-Low", "Low", 10, 0);
		Played(SystemInfo.deviceUniqueIdentifier, "Hero", 50, 0);
		SavedOnServer(new Dictionary<string, string> { { "training_info", "{\"cm\":6,\"end\":true}" }, { "summoner_info", Summoner(1) } });
		Assert.Equal("Home_Scene", Boot());
		Play("tap Canvas/Leaderboard");
		Transform chart = Object.FindObjectOfType<LeaderboardController>().targetPanelChart;
		PlayerLeaderboardRow[] rows = chart.GetComponentsInChildren<PlayerLeaderboardRow>();
		// That makes 107 rows: the 100 top rows, one spacer at index 100, then the five players
		// just above the player and the player's own row. The account with 10 trophies is not
		// shown.
		Assert.Equal(107, rows.Length);
		// The spacer row is present but invisible.
		Assert.Equal(0, rows[100].GetComponent<CanvasGroup>().alpha);
		Assert.Equal("199", rows[0].score.text);
		// Rows 101 to 106 hold scores 104 down to 100, then the player's 50, whose row is last at
		// position 101.
		Assert.Equal(new[] { "104", "103", "102", "101", "100", "50" }, rows.Skip(101).Select(r => r.score.text));
		Assert.Equal("101", rows[106].posizione.text);
	}

	[Fact]
	public void SearchingANameOpensTheProfileWithTheArmyAndAnUnknownNameSaysSo()
	{
		Home();
		// A new name is the account's by the time its event comes
		string named = null;
		// The handler reads the display name when the event fires, so by then it must already be
		// the new one.
		PlayFabManager.Instance.UpdatePlayerNameOk += n => named = PlayFabManager.Instance.GetUserDisplayName();
		PlayFabManager.Instance.UpdatePlayerName("Gandalf");
		Assert.True(EngineLoop.RunUntil(() => named != null, 10));
		Assert.Equal("Gandalf", named);
		Play("tap Canvas/Leaderboard");
		Play("type LeaderboardCanvas/SearchName Nobody");
		Play("tap LeaderboardCanvas/Search");
		// An unknown name shows a message and opens no profile.
		Assert.Equal("User not found", LastMessage);
		Assert.DoesNotContain(Profile, Play("show"));

		// The lowercase query still finds the account, so the search ignores case.
		Play("type LeaderboardCanvas/SearchName bob");
		Play("tap LeaderboardCanvas/Search");
		string screen = Play("show");
		Assert.Contains(Profile + "username: BOB", screen);
		Assert.Contains("button " + Profile + "armyGrid/Deneb", screen);
		Assert.Contains("button " + Profile + "armyGrid/Goblin", screen);
		// Only the two deck units of the seeded army get buttons; the third entry does not appear.
		Assert.DoesNotContain("armyGrid/Familiar", screen);
		Play("tap " + Profile + "armyGrid/Deneb");
		screen = Play("show");
		Assert.Contains(Profile + "ArmyInfo/armyName: DENEB", screen);
		// The seeded army stores lv 1 for this unit, and the profile shows it as LEVEL 2.
		Assert.Contains(Profile + "ArmyInfo/armyLevel: LEVEL 2", screen);

		// The player's own army is saved public, so other players see it
		string id = PlayFabManager.Instance.PlayFabId;
		GetUserCombinedInfoResult seen = null;
		// Logging in as another device and reading the player's data shows that the army was saved
		// with public permission.
		PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = "device-Bob" },
			r => PlayFabClientAPI.GetUserCombinedInfo(new GetUserCombinedInfoRequest { PlayFabId = id }, u => seen = u, null), null);
		Assert.True(EngineLoop.RunUntil(() => seen != null, 10));
		Assert.Contains("storedArmyList", seen.Data["army_info"].Value);
	}

	[Fact]
	public void AFriendAddedFromTheProfileIsInTheFriendsBoxAndBoardUntilRemoved()
	{
		Home();
		// Connecting a realtime client under the friend's name is what makes the friend appear
		// online.
		PhotonServer.Client bob = new PhotonServer.Client("Bob");
		Play("tap Canvas/Leaderboard");
		Play("type LeaderboardCanvas/SearchName Bob");
		Play("tap LeaderboardCanvas/Search");
		// Before the friend is added, the profile offers no remove button.
		Assert.DoesNotContain(Profile + "RemoveFriend", Play("show"));
		Play("tap " + Profile + "AddFriend");
		Play("tap " + Profile + "Close");
		Play("tap LeaderboardCanvas/TabFriends");
		// The wait gives the friends' board time to load.
		Play("wait 3");
		Assert.Equal(new[] { "Bob", "Hero" }, Rows(Play("show"), "Friends"));
		PlayerLeaderboardRow row = Object.FindObjectsOfType<PlayerLeaderboardRow>().First(r => r.displayName == "Bob");
		// The friend is online but in no battle, so the battle button stays hidden.
		Assert.True(row.onlineFlag.activeSelf);
		Assert.False(row.battleButton.activeSelf);
		Play("tap LeaderboardCanvas/Close");
		string screen = Play("show");
		Assert.Contains("Canvas/BoxFriends/contentGrid/OnlineUser(Clone)/username: Bob", screen);
		// The friends box counts one friend online out of one.
		Assert.Contains("Online:</size> 1/1", screen);

		Play("tap Canvas/BoxFriends/contentGrid/OnlineUser(Clone)");
		Play("tap Canvas/PopupUserInfo/Profile/RemoveFriend");
		Play("wait 3");
		screen = Play("show");
		Assert.DoesNotContain("BoxFriends/contentGrid/OnlineUser", screen);
		// After the removal the box is empty at 0/0, and the friend is gone from the cached
		// friends' board.
		Assert.Contains("Online:</size> 0/0", screen);
		Assert.DoesNotContain(PlayFabManager.Instance.friendGlobalLeaderboard, e => e.DisplayName == "Bob");
	}

	// Right after a friend is added their status can come before the friends' board has them: no box until it does.
	// When the friend opens a friend's battle, their box's join button joins it.
	[Fact]
	public void AnOnlineFriendGetsABoxOnceOnTheFriendsBoardAndItsBattleCanBeJoined()
	{
		Home();
		PhotonServer.Client bob = new PhotonServer.Client("Bob");
		string me = PlayFabManager.Instance.PlayFabId;
		// Bob adds the player from his device, then the player's game asks only for the friend list
		PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = "device-Bob" }, null, null);
		PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest { FunctionName = "AddUserFriend", FunctionParameter = new { friend = me } }, null, null);
		PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = SystemInfo.deviceUniqueIdentifier }, null, null);
		PlayFabManager.Instance.GetFriendList();
		EngineLoop.Run(150);
		// The friend list alone does not create a box, because the box waits for the friends'
		// board.
		Assert.DoesNotContain("OnlineUser(Clone)", Play("show"));
		PlayFabManager.Instance.GetFriendLeaderboard();
		EngineLoop.Run(90);
		// Once the friends' board arrives, the box appears.
		Assert.Contains("Canvas/BoxFriends/contentGrid/OnlineUser(Clone)/username: Bob", Play("show"));

		// A visible, open two-player room created by the friend turns their box into one with a
		// join button.
		bob.CreateRoom("friend_Bob_1", new RoomOptions { maxPlayers = 2, isVisible = true, isOpen = true });
		Play("wait 3");
		Play("tap Canvas/BoxFriends/contentGrid/OnlineUserWithMatch(Clone)/joinButton");
		// The join tap puts the local client into the friend's room.
		Assert.Equal("friend_Bob_1", PhotonServer.local.roomName);
	}

	[Fact]
	public void AFacebookLoginLinksTheAccountAndListsTheFriendsToInvite()
	{
		Directory.CreateDirectory(EngineLoop.persistentDataPath);
		// Written before boot, this file supplies the two names that the Facebook friends popup
		// lists.
		File.WriteAllText(Path.Combine(EngineLoop.persistentDataPath, "facebook-friends.json"), "[\"Anna\",\"Luca\"]");
		Home();
		// The first tap logs in with Facebook and links the account, which the settings then show
		// with the user id.
		Play("tap Canvas/FacebookFriends");
		Play("tap Canvas/SettingsButton");
		string id = AccessToken.CurrentAccessToken.UserId;
		Assert.Contains("Facebook:" + id, Play("show"));
		Play("tap Canvas/PopupSettings/Settings/Close");

		Play("tap Canvas/FacebookFriends");
		string screen = Play("show");
		Assert.Contains("Canvas/PopupFacebookFriends/Friends/Friend(Clone)/username: Anna", screen);
		Assert.Contains("Canvas/PopupFacebookFriends/Friends/Friend(Clone)/username: Luca", screen);
		Play("tap Canvas/PopupFacebookFriends/Friends/Friend(Clone)");
		Play("tap Canvas/PopupFacebookFriends/Invite");
		// Inviting the selected friend sends one app request and closes the popup.
		Assert.Equal(new[] { "invite.1" }, FB.appRequests);
		Assert.DoesNotContain("PopupFacebookFriends", Play("show"));

		// After a restart the SDK's session and the server's link are still there
		Host.Quit();
		EngineLoop.Reset();
		Assert.Equal("Home_Scene", Boot());
		// After the relaunch, the session and the link remain without another login.
		Assert.Equal(id, PlayFabManager.Instance.GetFacebookAccountId());
		Play("tap Canvas/FacebookFriends");
		Assert.Contains("username: Anna", Play("show"));
	}
}
