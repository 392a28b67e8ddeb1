using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// Two players on one server: this test is A, the start's program (--play, its own --data, the same --server) is B.
public class OnlineTests : GameTest
{
	readonly ITestOutputHelper log;
	public OnlineTests(ITestOutputHelper log) { this.log = log; }

	// The second player's program, typed to through its standard input; A's frames run while B works.
	sealed class Start : IDisposable
	{
		readonly Process process;
		readonly BlockingCollection<string> lines = new BlockingCollection<string>();

		public Start(string data, string server)
		{
			ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
			foreach (string arg in new[] { typeof(Host).Assembly.Location, "--data", data, "--server", server, "--play" }) info.ArgumentList.Add(arg);
			process = Process.Start(info);
			process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
			process.BeginOutputReadLine();
		}

		// What B printed up to the end of its command (a minute at most).
		public string Type(string command)
		{
			if (command != null) process.StandardInput.WriteLine(command);
			StringBuilder output = new StringBuilder();
			Stopwatch clock = Stopwatch.StartNew();
			string line;
			while (clock.ElapsedMilliseconds < 60000)
			{
				if (!lines.TryTake(out line)) { global::Play.Command("wait 0.1", TextWriter.Null); continue; }
				output.AppendLine(line);
				if (line.StartsWith("scene: ")) break;
			}
			return output.ToString();
		}

		public void Dispose()
		{
			if (!process.HasExited) process.StandardInput.WriteLine("quit");
			if (!process.WaitForExit(20000)) process.Kill();
		}
	}

	// The account of the device with this persistent folder is named before the game starts there.
	static string Named(string folder, string name)
	{
		string was = EngineLoop.persistentDataPath, id = null;
		EngineLoop.persistentDataPath = folder;
		PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = SystemInfo.deviceUniqueIdentifier, CreateAccount = true },
			r => PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = name }, u => id = r.PlayFabId, null), null);
		Assert.True(EngineLoop.RunUntil(() => id != null, 10));
		EngineLoop.persistentDataPath = was;
		return id;
	}

	const string toHome = "tap NotificationManager/NotificationCanvas/Dialogue\ntap Canvas/SkipTutorial\ntap Canvas/Summoner_1\ntap Canvas/Select";

	[Fact]
	public void FriendsMatchBetweenTwoStarts()
	{
		string server = Path.Combine(EngineLoop.persistentDataPath, "server"), dataB = Path.Combine(EngineLoop.persistentDataPath, "b");
		Directory.CreateDirectory(server);
		PlayFabServer.folder = PhotonServer.folder = server;
		string bob = Named(dataB, "Bob");
		Named(EngineLoop.persistentDataPath, "Alice");
		Boot();
		foreach (string command in toHome.Split('\n')) Play(command);
		PlayFabManager.Instance.AddFriend(bob);
		using (Start b = new Start(dataB, server))
		{
			b.Type(null);
			foreach (string command in toHome.Split('\n')) log.WriteLine(b.Type(command));
			Play("wait 3");
			log.WriteLine(Play("show"));
			log.WriteLine(Play("tap Canvas/Friends/FriendMatch"));
			log.WriteLine(b.Type("wait 3"));
			log.WriteLine(b.Type("show"));
		}
	}
}
