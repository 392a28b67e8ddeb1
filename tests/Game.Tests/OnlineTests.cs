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

		// B's command; what B printed up to its end (a minute at most), A's frames running meanwhile.
		public string Type(string command) { Send(command); return Read(); }
		// show ends with no scene line: a tap on nothing gives one.
		public string Show() { Send("show"); return Type("tap -"); }
		public void Send(string command) { process.StandardInput.WriteLine(command); }

		public string Read()
		{
			StringBuilder output = new StringBuilder();
			Stopwatch clock = Stopwatch.StartNew();
			string line;
			while (clock.ElapsedMilliseconds < 60000)
			{
				if (!lines.TryTake(out line)) { EngineLoop.Step(); System.Threading.Thread.Sleep((int)(EngineLoop.frameTime * 1000)); continue; }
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

	// A's command and B's at once; what each printed.
	string[] Both(string a, string command)
	{
		b.Send(command);
		return new[] { "A " + Play(a), "B " + b.Read() };
	}

	Start b;

	const string toHome = "tap NotificationManager/NotificationCanvas/Dialogue\ntap Canvas/SkipTutorial\ntap Canvas/Summoner_1\ntap Canvas/Select";

	[Fact]
	public void FriendsMatchBetweenTwoStarts()
	{
		string server = Path.Combine(EngineLoop.persistentDataPath, "server"), dataB = Path.Combine(EngineLoop.persistentDataPath, "b");
		Directory.CreateDirectory(server);
		PlayFabServer.folder = PhotonServer.folder = server;
		string bob = Named(dataB, "Bob");
		Named(EngineLoop.persistentDataPath, "Alice");
		Application.logMessageReceived += (m, st, t) => log.WriteLine("A log " + Time.time + " " + m);
		Boot();
		foreach (string command in toHome.Split('\n')) Play(command);
		PlayFabManager.Instance.AddFriend(bob);
		using (b = new Start(dataB, server))
		{
			b.Read();
			foreach (string command in toHome.Split('\n')) b.Type(command);
			Play("wait 3");
			Assert.Contains("Friend(Clone)/username: Bob", Play("show"));
			Play("tap Canvas/Friends/FriendMatch");
			b.Type("wait 3");
			Assert.Contains("Scene loaded: Playscreen_Scene", b.Type("tap Canvas/Friends/contentGrid/FriendWithMatch(Clone)/joinButton"));
			Both("wait 3", "wait 3");
			log.WriteLine("A " + Play("show"));
			log.WriteLine(b.Show());
			log.WriteLine("A " + Play("drag 1 0,0"));
			log.WriteLine("A " + Play("show"));
			log.WriteLine(string.Join("\n", Both("tap Canvas/FaseButton", "wait 6")));
			log.WriteLine("A " + Play("show"));
			log.WriteLine(b.Show());
			log.WriteLine(string.Join("\n", Both("wait 3", "drag 1 1,0")));
			log.WriteLine(string.Join("\n", Both("wait 6", "tap Canvas/FaseButton")));
			log.WriteLine("A " + Play("show"));
			log.WriteLine(b.Show());
		}
	}
}
