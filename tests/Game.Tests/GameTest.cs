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
	// The game's log since the test began: Debug's lines, which the start prints.
	static readonly List<string> log = new List<string>();
	static GameTest() { Application.logMessageReceived += (message, stack, type) => log.Add(message); }

	protected GameTest()
	{
		log.Clear();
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

	// The lines logged that start with prefix, without it, oldest first.
	protected static List<string> Logged(string prefix)
	{
		return log.FindAll(line => line.StartsWith(prefix)).ConvertAll(line => line.Substring(prefix.Length));
	}

	// The last message the player was shown (an animated message or a notification), as the game logs it.
	protected static string LastMessage { get { List<string> shown = Logged("Message: "); return shown.Count > 0 ? shown[shown.Count - 1] : null; } }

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
			string cell = System.Text.RegularExpressions.Regex.Match(screen, @"free cells: (\S+)").Groups[1].Value, card = UnitCard(screen);
			if (card != null && cell != "") Play("drag " + card + " " + cell);
			screen = Play("tap Canvas/FaseButton") + Play("show");
		}
		return screen;
	}

	// The number of the first unit card in the hand on screen that the mana pays for, as a player picks it; null for none.
	protected static string UnitCard(string screen)
	{
		int mana = int.Parse(System.Text.RegularExpressions.Regex.Match(screen, @"mana (\d+), phase").Groups[1].Value);
		System.Text.RegularExpressions.Match card = System.Linq.Enumerable.FirstOrDefault(System.Text.RegularExpressions.Regex.Matches(screen, @"card (\d+): \w+ \w+, mana (\d+)"), m => int.Parse(m.Groups[2].Value) <= mana);
		return card != null ? card.Groups[1].Value : null;
	}

	// A typed command of the start's --play, and what it printed.
	protected static string Play(string command)
	{
		StringWriter output = new StringWriter();
		global::Play.Command(command, output);
		return output.ToString();
	}
}
