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
	IntroSceneController intro;
	string next;

	public BootTests() { SceneManager.sceneLoaded += OnSceneLoaded; }

	public override void Dispose()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
		// The app quits: the managers go with their objects, so their Instance is free for the next test.
		foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
			if (go.transform.parent == null) Object.DestroyImmediate(go);
		base.Dispose();
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.name == ScenesManager.FIRST_SCENE) intro = BuildFirstScene();
		else next = scene.name;
	}

	// The first scene as the start builds it: the Initializer, the intro and the UI objects it is wired to.
	static IntroSceneController BuildFirstScene()
	{
		Initializer initializer = new GameObject("Initializer").AddComponent<Initializer>();
		GameObject go = new GameObject("IntroSceneController");
		go.SetActive(false);
		IntroSceneController intro = go.AddComponent<IntroSceneController>();
		intro.LoadingText = new GameObject("LoadingText");
		intro.TapToPlay = new GameObject("TapToPlay");
		intro.progressBar = new GameObject("ProgressBar").AddComponent<Image>();
		intro.progressBar.fillAmount = 0;
		intro.OfflineMenu = new GameObject("OfflineMenu");
		intro.OfflineMenu.SetActive(false);
		GameObject play = new GameObject("GoOfflineGame");
		play.transform.SetParent(intro.OfflineMenu.transform);
		play.AddComponent<Button>().onClick.AddListener(intro.GoOfflineGame);
		initializer.introScene = intro;
		go.SetActive(true);
		return intro;
	}

	// Loads the first scene and runs until the intro routes or shows its offline menu.
	string Boot()
	{
		SceneManager.LoadScene(ScenesManager.FIRST_SCENE);
		EngineLoop.RunUntil(() => next != null || (intro && intro.OfflineMenu.activeSelf), 600);
		return next;
	}

	static string Summoner(int id) { return new StoredSummonerInfo { id = id, xp = 20, nome = "Mars" }.ToJSON(); }

	[Fact]
	public void FirstRunLogsInLoadsAndGoesToTheTutorial()
	{
		Assert.Equal("Tutorial_Parte_3", Boot());
		Assert.False(PlayFabManager.Instance.offlineMode);
		Assert.Equal("1.0", PlayerPrefs.GetString("version"));
		Assert.Equal(1f, intro.progressBar.fillAmount);
		Assert.True(DeckManager.Instance && MatchManager.Instance && GameUtility.chest.isActive && Network_MatchMaking.Instance);
	}

	[Fact]
	public void ASummonerInTheServersUserDataGoesHome()
	{
		// An earlier install of this device saved its summoner on the server.
		bool saved = false;
		PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = SystemInfo.deviceUniqueIdentifier, CreateAccount = true },
			r => PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = new Dictionary<string, string> { { "summoner_info", Summoner(1) } } },
				u => saved = true, null), null);
		Assert.True(EngineLoop.RunUntil(() => saved, 10));

		Assert.Equal("Home_Scene", Boot());
		Assert.Equal(1, SaveManager.Instance.LoadSummonerInfo().id);
	}

	[Fact]
	public void OfflineShowsTheMenuAndPlaysWithTheSavedSummoner()
	{
		PlayerPrefs.SetString("summoner_info", Summoner(1));
		PlayerPrefs.Save();
		PlayFabServer.offline = true;

		Assert.Null(Boot());
		Assert.True(PlayFabManager.Instance.offlineMode);
		Assert.False(intro.LoadingText.activeSelf);

		intro.OfflineMenu.transform.Find("GoOfflineGame").GetComponent<Button>().onClick.Invoke();
		EngineLoop.Run(2);
		Assert.Equal("Deck_Scene", next);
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
	public void GoingToTheBackgroundSavesTheArmyAndABriefPauseKeepsTheScene()
	{
		Assert.Equal("Tutorial_Parte_3", Boot());
		PlayerPrefs.DeleteKey("army_info");
		EngineLoop.ApplicationPause(true);
		EngineLoop.Run(5);
		EngineLoop.ApplicationPause(false);
		EngineLoop.Run(30);
		Assert.NotEqual("", PlayerPrefs.GetString("army_info"));
		Assert.Equal("Tutorial_Parte_3", SceneManager.GetActiveScene().name);
	}
}
