using System;
using System.Collections.Generic;
using System.IO;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh player: no objects, the clock at zero, PlayerPrefs and the server's file in a new temp folder.
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		EngineLoop.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		EngineLoop.Reset();
		UnityEngine.Random.InitState(7);
	}

	public virtual void Dispose()
	{
		Host.Quit();
		EngineLoop.Reset();
		if (Directory.Exists(EngineLoop.persistentDataPath)) Directory.Delete(EngineLoop.persistentDataPath, true);
	}

	protected static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }

	// The player is launched as the start does it (scene: its --scene); runs until the intro hands over (its next scene)
	// or shows its offline menu (null), then until the scene settles.
	protected static string Boot(string scene = null)
	{
		Host.Boot(scene);
		EngineLoop.RunUntil(() => ActiveScene != "" && ActiveScene != ScenesManager.FIRST_SCENE && Host.opening == null || Host.intro && Host.intro.OfflineMenu.activeSelf, 600);
		global::Play.Settle();
		return ActiveScene != ScenesManager.FIRST_SCENE ? ActiveScene : null;
	}

	// An earlier install of this device saved these user data on the server.
	protected static void SavedOnServer(Dictionary<string, string> data)
	{
		bool saved = false;
		PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = SystemInfo.deviceUniqueIdentifier, CreateAccount = true },
			r => PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = data }, u => saved = true, null), null);
		Assert.True(EngineLoop.RunUntil(() => saved, 10));
	}

	protected static string Summoner(int id) { return new StoredSummonerInfo { id = id, xp = 20, nome = "Mars" }.ToJSON(); }

	// The match on screen played as a player types it: each turn the first affordable unit card dragged onto the
	// first free cell, then the phase button, until the result shows. The last screen, and the turns played.
	protected static string PlayToTheResult(out int turns)
	{
		string screen = "";
		for (turns = 0; turns < 40 && !screen.Contains("/Exit"); turns++)
		{
			screen = Play("show");
			int mana = int.Parse(System.Text.RegularExpressions.Regex.Match(screen, @"mana (\d+), phase").Groups[1].Value);
			string cell = System.Text.RegularExpressions.Regex.Match(screen, @"free cells: (\S+)").Groups[1].Value;
			System.Text.RegularExpressions.Match card = System.Linq.Enumerable.FirstOrDefault(System.Text.RegularExpressions.Regex.Matches(screen, @"card (\d+): \w+ \w+, mana (\d+)"), m => int.Parse(m.Groups[2].Value) <= mana);
			if (card != null && cell != "") Play("drag " + card.Groups[1].Value + " " + cell);
			screen = Play("tap Canvas/FaseButton") + Play("show");
		}
		return screen;
	}

	// A typed command of the start's --play, and what it printed.
	protected static string Play(string command)
	{
		StringWriter output = new StringWriter();
		global::Play.Command(command, output);
		return output.ToString();
	}
}
