// The start: the host's part that Unity plays. It loads the first scene, builds each scene's objects as the
// scene loads (Host and the builders in Scenes/) and runs the stand-in frame loop. The log is Debug.Log's,
// on the console.
//   --data DIR   the persistent folder (PlayerPrefs, and the server stand-in's file); default
//                ~/.local/share/card-battler-start
//   --offline    the server stand-in is off: the intro shows its offline menu (without --play the start taps
//                "play offline", IntroSceneController.GoOfflineGame)
//   --frames N   frame limit of the boot (default 3000); reaching it exits with 1
//   --server DIR the folder two starts share the server stand-ins through (PlayFab's accounts, Photon's rooms)
//   --scene NAME the scene played where the intro routes (QuestSetter_Scene, the quest editor)
//   --play       after the boot, reads the device's touch from standard input (Play), one command a line,
//                until quit or the end of input
// Without --play it ends when the intro hands over to the next scene.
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
		string server = null, scene = null;
		bool offline = false, play = false;
		int frames = 3000;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else if (args[i] == "--offline") offline = true;
			else if (args[i] == "--play") play = true;
			else if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
			else if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
			else if (args[i] == "--frames" && i + 1 < args.Length && int.TryParse(args[i + 1], out frames)) i++;
			else
			{
				Console.Error.WriteLine("usage: start [--data DIR] [--offline] [--frames N] [--server DIR] [--scene NAME] [--play]");
				return 2;
			}
		}
		Directory.CreateDirectory(data);
		EngineLoop.persistentDataPath = data;
		PlayFab.PlayFabServer.offline = offline;
		if (server != null) Directory.CreateDirectory(server);
		PlayFab.PlayFabServer.folder = PhotonServer.folder = server;
		Console.WriteLine("Persistent data: " + data + (offline ? " (server off)" : ""));

		Host.Boot(scene);
		bool tapped = false;
		bool done = EngineLoop.RunUntil(() =>
		{
			IntroSceneController intro = Host.intro;
			if (play && intro && intro.OfflineMenu.activeInHierarchy) return true;
			if (offline && !tapped && intro && intro.OfflineMenu.activeInHierarchy)
			{
				tapped = true;
				Console.WriteLine("Offline menu shown: tapping GoOfflineGame");
				intro.OfflineMenu.transform.Find("GoOfflineGame").GetComponent<Button>().onClick.Invoke();
			}
			string active = SceneManager.GetActiveScene().name;
			return active != "" && active != ScenesManager.FIRST_SCENE && Host.opening == null;
		}, frames);
		if (!done)
		{
			Host.Quit();
			Console.WriteLine("No scene after " + frames + " frames");
			return 1;
		}
		if (!play)
		{
			Host.Quit();
			Console.WriteLine("Intro routed to: " + SceneManager.GetActiveScene().name);
			return 0;
		}

		Play.Settle();
		Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
		string line;
		while ((line = Console.ReadLine()) != null && Play.Command(line, Console.Out)) { }
		Host.Quit();
		return 0;
	}
}
