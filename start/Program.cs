// The start: the host's part that Unity plays. It loads the first scene and builds its objects (the
// Initializer and the intro screen with the UI objects it is wired to), runs the stand-in frame loop
// and ends when the intro hands over to the next scene. The log is Debug.Log's, on the console.
//   --data DIR   the persistent folder (PlayerPrefs); default ~/.local/share/card-battler-start
//   --offline    the server stand-in is off: the intro shows its offline menu and the start taps
//                "play offline" (IntroSceneController.GoOfflineGame)
//   --frames N   frame limit (default 3000); reaching it exits with 1
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
	static int Main(string[] args)
	{
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "card-battler-start");
		bool offline = false;
		int frames = 3000;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else if (args[i] == "--offline") offline = true;
			else if (args[i] == "--frames" && i + 1 < args.Length && int.TryParse(args[i + 1], out frames)) i++;
			else
			{
				Console.Error.WriteLine("usage: start [--data DIR] [--offline] [--frames N]");
				return 2;
			}
		}
		Directory.CreateDirectory(data);
		EngineLoop.persistentDataPath = data;
		PlayFab.PlayFabServer.offline = offline;
		Console.WriteLine("Persistent data: " + data + (offline ? " (server off)" : ""));

		IntroSceneController intro = null;
		string next = null;
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			if (scene.name == ScenesManager.FIRST_SCENE) intro = BuildFirstScene();
			else if (scene.name == ScenesManager.RESTART_SCENE) new GameObject("RestartGame").AddComponent<RestartGame>();
			else next = scene.name;
		};
		SceneManager.LoadScene(ScenesManager.FIRST_SCENE);

		bool tapped = false;
		bool done = EngineLoop.RunUntil(() =>
		{
			if (offline && !tapped && intro && intro.OfflineMenu.activeInHierarchy)
			{
				tapped = true;
				Console.WriteLine("Offline menu shown: tapping GoOfflineGame");
				intro.OfflineMenu.transform.Find("GoOfflineGame").GetComponent<Button>().onClick.Invoke();
			}
			return next != null;
		}, frames);

		// Unity writes the prefs when the player quits
		PlayerPrefs.Save();
		if (!done)
		{
			Console.WriteLine("No scene after " + frames + " frames");
			return 1;
		}
		Console.WriteLine("Intro routed to: " + next);
		return 0;
	}

	// The first scene's content: the Initializer, then the intro with its loading text, tap-to-play,
	// progress bar and offline menu (hidden; its three buttons call the intro's methods, as wired in the scene).
	static IntroSceneController BuildFirstScene()
	{
		Initializer initializer = new GameObject("Initializer").AddComponent<Initializer>();

		GameObject canvas = new GameObject("IntroCanvas", typeof(RectTransform), typeof(Canvas));
		GameObject go = new GameObject("IntroSceneController");
		go.SetActive(false);
		IntroSceneController intro = go.AddComponent<IntroSceneController>();
		intro.LoadingText = UI("LoadingText", canvas.transform);
		intro.TapToPlay = UI("TapToPlay", canvas.transform);
		intro.progressBar = UI("ProgressBar", canvas.transform).AddComponent<Image>();
		intro.progressBar.fillAmount = 0;
		intro.OfflineMenu = UI("OfflineMenu", canvas.transform);
		intro.OfflineMenu.SetActive(false);
		UI("GoOfflineGame", intro.OfflineMenu.transform).AddComponent<Button>().onClick.AddListener(intro.GoOfflineGame);
		UI("ReloadGame", intro.OfflineMenu.transform).AddComponent<Button>().onClick.AddListener(intro.ReloadGame);
		UI("GoToTutorial", intro.OfflineMenu.transform).AddComponent<Button>().onClick.AddListener(intro.GoToTutorial);
		initializer.introScene = intro;
		go.SetActive(true);
		return intro;
	}

	static GameObject UI(string name, Transform parent)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		return go;
	}
}
