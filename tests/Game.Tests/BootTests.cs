using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The boot through the first scene: the Initializer, PlayFabManager's login and the intro's routing.
public class BootTests : GameTest
{
	IntroSceneController intro { get { return Host.intro; } }

	[Fact]
	public void FirstRunLogsInLoadsAndGoesToTheTutorial()
	{
		// With nothing saved, a first run ends in the tutorial scene. A fill of 1 means the
		// intro's progress bar completed before the scene change.
		Assert.Equal("Tutorial_Parte_3", Boot());
		Assert.False(PlayFabManager.Instance.offlineMode);
		Assert.Equal("1.0", PlayerPrefs.GetString("version"));
		Assert.Equal(1f, intro.progressBar.fillAmount);
		Assert.True(DeckManager.Instance && MatchManager.Instance && GameUtility.chest.isActive && Network_MatchMaking.Instance);
	}

	[Fact]
	public void ASummonerInTheServersUserDataGoesHome()
	{
		SavedOnServer(new Dictionary<string, string> { { "summoner_info", Summoner(1) } });

		Assert.Equal("Home_Scene", Boot());
		Assert.Equal(1, SaveManager.Instance.LoadSummonerInfo().id);
	}

	[Fact]
	public void OfflineShowsTheMenuAndPlaysWithTheSavedSummoner()
	{
		PlayerPrefs.SetString("summoner_info", Summoner(1));
		PlayerPrefs.Save();
		PlayFabServer.offline = true;

		// The boot is expected to stop on the intro's offline menu. The summoner saved in
		// PlayerPrefs is what lets the offline button then reach Deck_Scene within two loop steps.
		Assert.Null(Boot());
		Assert.True(PlayFabManager.Instance.offlineMode);
		Assert.False(intro.LoadingText.activeSelf);

		intro.OfflineMenu.transform.Find("GoOfflineGame").GetComponent<Button>().onClick.Invoke();
		EngineLoop.Run(2);
		Assert.Equal("Deck_Scene", ActiveScene);
	}

	[Fact]
	public void OfflineWithAGoogleLoginSavedShowsTheMenuToo()
	{
		PlayerPrefs.SetString("GameCenterId", "ya29.standin.1");
		PlayerPrefs.Save();
		PlayFabServer.offline = true;

		Assert.Null(Boot());
		Assert.True(intro.OfflineMenu.activeSelf);
	}

	[Fact]
	public void AGoogleLoginTheServerRefusesFallsBackToTheDeviceLogin()
	{
		// The server refuses this saved GameCenterId. The boot is still expected to reach the
		// tutorial online, with offlineMode false.
		PlayerPrefs.SetString("GameCenterId", "expired-token");
		PlayerPrefs.Save();

		Assert.Equal("Tutorial_Parte_3", Boot());
		Assert.False(PlayFabManager.Instance.offlineMode);
	}

	[Fact]
	public void AFailedUserDataRequestShowsTheConnectionError()
	{
		Host.Boot();
		// Waits up to 600 steps for login progress to reach 1 with the server up. Only then is the
		// server cut off, so the failure lands on the request after login, and progress is
		// expected to stop at 2.
		EngineLoop.RunUntil(() => PlayFabManager.Instance != null && PlayFabManager.Instance.progress >= 1, 600);
		PlayFabServer.offline = true;

		Assert.True(EngineLoop.RunUntil(() => Logged("Native message: ").Count > 0, 600));
		Assert.StartsWith("Errore di connessione", Logged("Native message: ")[0]);
		Assert.Equal(2, PlayFabManager.Instance.progress);
	}

	[Fact]
	public void GoingToTheBackgroundSavesTheArmyAndABriefPauseKeepsTheScene()
	{
		Assert.Equal("Tutorial_Parte_3", Boot());
		// The engine's call at start, before any pause.
		EngineLoop.ApplicationPause(false);
		// Clearing army_info first means a non-empty value afterwards can only come from the pause
		// itself.
		PlayerPrefs.DeleteKey("army_info");
		EngineLoop.ApplicationPause(true);
		EngineLoop.Run(5);
		EngineLoop.ApplicationPause(false);
		EngineLoop.Run(30);
		Assert.NotEqual("", PlayerPrefs.GetString("army_info"));
		Assert.Equal("Tutorial_Parte_3", ActiveScene);
		Assert.Empty(Logged("Native message: "));
	}

	[Fact]
	public void ABannedAccountReachesItsMessage()
	{
		SavedOnServer(new Dictionary<string, string> { { "summoner_info", Summoner(1) } });
		string id = null;
		// Logs in with the same device id the boot will use, to learn that account's PlayFab id,
		// so the ban hits the account the game logs into.
		PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = SystemInfo.deviceUniqueIdentifier }, r => id = r.PlayFabId, null);
		EngineLoop.RunUntil(() => id != null, 10);
		PlayFabServer.BanUser(id);

		Assert.Null(Boot());
		Assert.Contains(Logged("Native message: "), m => m.StartsWith(SmartLocalization.LanguageManager.Instance.GetTextValue("POPUP_BANNED_TITLE")));
	}

	[Theory]
	[InlineData("2.0")]
	[InlineData("1.0.1")]
	public void ANewerVersionOnTheServerAsksForTheUpdate(string version)
	{
		// Both versions are newer than the "1.0" the first test finds stored after a normal boot.
		// The Theory covers a major and a patch step.
		PlayFabServer.SetTitleData("version", version);

		Assert.Null(Boot());
		Assert.Contains(Logged("Native message: "), m => m.StartsWith(SmartLocalization.LanguageManager.Instance.GetTextValue("POPUP_UPDATE_AVAILABLE_TITLE")));
	}
}
