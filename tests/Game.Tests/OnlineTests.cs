using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

// Two players on one server: this test is A, the start's program (--play, its own --data, the same --server) is B.
public class OnlineTests : GameTest
{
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
		public bool Exited { get { return process.HasExited; } }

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
			if (!process.HasExited) Send("quit");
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

	// The side's show once it has the text: both sides play on a second at a time meanwhile (a minute at most).
	string Until(string side, string pattern)
	{
		string screen = "";
		for (Stopwatch clock = Stopwatch.StartNew(); clock.ElapsedMilliseconds < 60000; )
		{
			screen = side == "A" ? Play("show") : b.Show();
			if (Regex.IsMatch(screen, pattern)) return screen;
			if (b.Exited) Play("wait 1");
			else Both("wait 1", "wait 1");
		}
		Assert.Fail(side + " lacked \"" + pattern + "\" after a minute; its show:\n" + screen);
		return null;
	}

	const string toHome = "tap NotificationManager/NotificationCanvas/Dialogue\ntap Canvas/SkipTutorial\ntap Canvas/Summoner_1\ntap Canvas/Select";

	static int Row(string screen, string pattern) { return int.Parse(Regex.Match(screen, pattern).Groups[1].Value); }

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
		using (b = new Start(dataB, server))
		{
			b.Read();
			foreach (string command in toHome.Split('\n')) b.Type(command);
			Until("A", @"OnlineUser\(Clone\)/username: Bob");
			Play("tap Canvas/BoxFriends/Battle");
			Until("B", @"OnlineUserWithMatch\(Clone\)/joinButton");
			Assert.Contains("Scene loaded: Playscreen_Scene", b.Type("tap Canvas/BoxFriends/contentGrid/OnlineUserWithMatch(Clone)/joinButton"));
			string a = Until("A", "phase posizionamentoSx");
			Until("B", "phase posizionamentoDx");

			// A's action phase waits for B's side to mirror it; B's side then shows A's unit with its row mirrored.
			Play("drag " + UnitCard(a) + " 0,0");
			Play("tap Canvas/FaseButton");
			Until("A", "on the board at 0,0(.|\n)*phase azioneSx");
			int row = Row(Until("A", "phase posizionamentoDx"), @"on the board at 0,(\d)");
			string shown = Until("B", @"phase posizionamentoSx(.|\n)*opponent's units: \w+ \w+ at 0," + (7 - row));

			// B places the unit card it sees in its hand; A's side shows it mirrored.
			b.Type("drag " + UnitCard(shown) + " 1,0");
			b.Type("tap Canvas/FaseButton");
			row = Row(Until("B", @"on the board at 1,\d(.|\n)*phase posizionamentoDx"), @"on the board at 1,(\d)");
			a = Until("A", @"phase posizionamentoSx, turn 1\s+opponent's units: .*\w+ \w+ at 1," + (7 - row));

			// A's magic card plays on both boards: B's summoner (the right one on A's) is hit on both.
			Play("tap card " + Row(a, @"card (\d+): magic"));
			Until("A", "Right Summoner Healt Bar/Hp: 25");
			Until("B", "Left Summoner Healt Bar/Hp: 25");

			// A's summoner special (charged as the tutorial charges it) plays on both: A's summoner is the right one on B's.
			GameManager.Instance.leftSS.AddSpecialCharge(GameManager.Instance.leftSS.chargesForSpecial);
			Play("tap Canvas/SummonerSpecial");
			Until("A", @"_LEFT SUMMONER/InfoCanvas\(Clone\)/popUp:  \+1");
			Until("B", @"_RIGHT SUMMONER/InfoCanvas\(Clone\)/popUp:  \+1");

			// B quits: A's next phase kills B's summoner.
			b.Dispose();
			Play("tap Canvas/FaseButton");
			Until("A", "button Canvas/Win/Exit");
			Assert.Equal(1, MatchManager.Instance.GetMatchInfo().win);
		}
	}

	// The opponent's units come by their network id: two units of one card are two, and each moves with its row mirrored.
	[Fact]
	public void OpponentUnitsMatchByNetworkIdWithTheRowMirrored()
	{
		SavedOnServer(new Dictionary<string, string> { { "summoner_info", Summoner(1) }, { "training_info", "{\"cm\":0,\"end\":true}" } });
		Boot();
		Play("tap Canvas/TrainingCamp");
		Assert.True(EngineLoop.RunUntil(() => GameManager.Instance != null && GameManager.Instance.faseCorrente == Fase.posizionamentoSx, 600));
		SummonerScript right = GameManager.Instance.rightSS;
		int card = DeckManager.Instance.GetAllArmyInDeck()[0].characterId;
		right.UpdatePedineInCampo(new List<PedinaNetwork> { new PedinaNetwork { cId = card, id = 1, x = 0, y = 0 }, new PedinaNetwork { cId = card, id = 2, x = 1, y = 0 } }, false);
		right.UpdatePedineInCampo(new List<PedinaNetwork> { new PedinaNetwork { cId = card, id = 1, x = 0, y = 1 }, new PedinaNetwork { cId = card, id = 2, x = 1, y = 0 } }, false);
		EngineLoop.Run(10);
		List<PedinaCommon> units = right.GetPedineInCampo().FindAll(p => p.id < 0);
		Assert.Equal(new[] { "-1 at 0,6", "-2 at 1,7" }, units.ConvertAll(p => p.id + " at " + p.GetCurrentWP().coordinate.x + "," + p.GetCurrentWP().coordinate.y));
	}

	// A phase starts when the opponent's phase mirrors this side's (Sx with Dx), or when the opponent has left.
	[Fact]
	public void PhaseStartsWhenBothSidesMirrorItOrTheOpponentLeaves()
	{
		Network_MatchMaking net = new GameObject("Network").AddComponent<Network_MatchMaking>();
		GameObject players = new GameObject("Players");
		players.SetActive(false);
		net.left = players.AddComponent<NetworkPlayer>();
		net.right = players.AddComponent<NetworkPlayer>();
		int started = 0;
		net.ActionSyncFaseOk = () => started++;
		net.left.faseCorrente = Fase.azioneSx;
		net.right.faseCorrente = Fase.posizionamentoDx;
		net.StartCheckFase();
		EngineLoop.Run(10);
		Assert.Equal(0, started);
		net.right.faseCorrente = Fase.azioneDx;
		EngineLoop.Run(2);
		Assert.Equal(1, started);

		net.left.faseCorrente = Fase.posizionamentoDx;
		net.StartCheckFase();
		EngineLoop.Run(10);
		net.OnPhotonPlayerDisconnected(null);
		EngineLoop.Run(2);
		Assert.Equal(2, started);
	}
}
