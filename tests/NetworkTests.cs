// Network versus play between runs of the host on loopback, with the master server started as its own process.
// Each run is fed commands step by step and ends each step on `until TEXT`, which also keeps the runs in step.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public sealed class NetworkTests : IDisposable
{
	const string Unlock = "SaveDataTweaker.overwrite=True", AllChars = "SaveDataTweaker.CharFullOpen=True";
	const string DeckA = "drag \"博麗霊夢\" \"Member 1\"\ndrag \"霧雨魔理沙\" \"Member 2\"\ndrag \"ルーミア\" \"Member 3\"\ndrag \"大妖精\" \"Member 4\"\ndrag \"チルノ\" \"Member 5\"\ndrag \"紅美鈴\" \"Member 6\"";
	const string DeckB = "drag \"十六夜咲夜\" \"Member 1\"\ndrag \"レミリア\" \"Member 2\"\ndrag \"パチュリー\" \"Member 3\"\ndrag \"魂魄妖夢\" \"Member 4\"\ndrag \"アリス\" \"Member 5\"\ndrag \"橙\" \"Member 6\"";

	/// <summary>
	/// Port 0 lets the system pick; each test instance gets its own pair.
	/// </summary>
	readonly int masterPort = FreePort(), gamePort = FreePort();
	readonly Process master;
	readonly List<IDisposable> owned = new List<IDisposable>();

	public NetworkTests()
	{
		var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "MasterServer.dll"));
		psi.ArgumentList.Add(masterPort.ToString());
		master = Process.Start(psi);
		// Blocks until the master server has printed that it listens, so no run connects before it
		// is up.
		Assert.StartsWith("Master server listening", master.StandardOutput.ReadLine());
	}

	public void Dispose()
	{
		// In reverse, so each run quits before its player is disposed.
		foreach (var d in owned.AsEnumerable().Reverse())
			d.Dispose();
		// Killed last, after every run has left.
		master.Kill();
		master.Dispose();
	}

	[Fact]
	public void AWrongPasswordIsRefusedAndTheRightOneJoins()
	{
		Run alice = Start("Alice"), bob = Start("Bob");
		Hosts(alice, "pw", "until 接続しました");
		bob.Send(Join("bad") + "\nuntil パスワードが正しくありません。");
		Assert.Contains("Window \"ネットワーク切断\"", bob.Wait("screen"));
		bob.Send("click OK\nwait 1\n" + Join("pw") + "\nuntil Alice軍が接続中");
		string server = alice.Wait("screen"), client = bob.Wait("screen");
		Assert.Contains("Label \"Bob軍が接続しました\"", server);
		Assert.Contains("scenes: DeckSelect", client);
		Assert.Contains("Label \"Alice軍が接続中\"", client);
	}

	[Fact]
	public void ASpectatorJoinsAServerThatAllowsOne()
	{
		Run alice = Start("Alice"), bob = Start("Bob"), carol = Start("Carol");
		Hosts(alice, "pw", "until Bob軍が接続しました\nuntil Carol軍が観戦しています", "click 観戦を許可する\n");
		bob.Send(Join("pw") + "\nuntil Alice軍が接続中");
		// Bob is connected first, so the spectator's window names both sides.
		bob.Wait();
		carol.Send(Join("pw") + "\nuntil 観戦開始待ち");
		string spectator = carol.Wait("wait 1\nscreen");
		Assert.Contains("Window \"観戦開始待ち\"\n  Label \"x Alice軍\"\n  Label \"vs\"\n  Label \"x Bob軍\"", spectator);
		Assert.Contains("scenes: DeckSelect", spectator);
		// Alice's `until` lines wait for Bob's and Carol's arrival, so she is checked last.
		alice.Wait();
	}

	[Fact]
	public void ARandomMatchThroughTheMasterServerExchangesTheDecks()
	{
		Run alice = Start("Alice"), bob = Start("Bob");
		alice.Send(Random(DeckA) + "\nuntil 対戦相手を待っています");
		// Alice must already be waiting for an opponent before Bob looks for a match.
		alice.Wait();
		alice.Send("until scenes: Matching\nwait 1");
		bob.Send(Random(DeckB) + "\nuntil scenes: Matching\nwait 1");
		string server = alice.Wait("screen"), client = bob.Wait("screen");
		foreach (var screen in new[] { server, client })
			foreach (var member in new[] { "Alice", "博麗霊夢", "紅美鈴", "Bob", "十六夜咲夜", "橙" })
				Assert.Contains("Text \"" + member + "\"", screen);
	}

	[Fact]
	public void AMoveInBattleReachesTheServerBothSeeTheDamageAndTheEndThenTheServerSeesTheClientLeave()
	{
		// A 40-second limit lets the battle end and both sides return to the deck screen well
		// within Wait's time.
		Run alice = Start("Alice", "GameManager.timeLimit=40"), bob = Start("Bob", "GameManager.timeLimit=40");
		Hosts(alice, "pw", "until 接続しました");
		bob.Send(Join("pw") + "\nuntil 決定");
		alice.Wait();
		bob.Wait();
		alice.Send("wait 1\n" + DeckA + "\nclick 決定\nuntil BattleHud");
		bob.Send("wait 1\n" + DeckB + "\nclick 決定\nuntil BattleHud");
		alice.Wait();
		bob.Wait();
		// Bob sends his first party (Party 4) at Alice's first one: the move goes by RPC, the damage dealt comes back to both
		alice.Send("until Party 1 HP/HP\" 0.");
		bob.Send("until Timer\" 39\nwait 1\npress Select Group 1\npoint -15 12\npress Move\nuntil Party 1 HP/HP\" 0.");
		alice.Wait();
		bob.Wait();
		// the time is up: both back on the deck screen, still connected
		alice.Send("until scenes: DeckSelect\nuntil Bob軍が");
		bob.Send("until scenes: DeckSelect\nuntil Alice軍が");
		alice.Wait();
		bob.Wait();
		bob.Send("quit");
		alice.Send("until Bob軍が退出しました。");
		alice.Wait();
	}

	[Fact]
	public void WhenTheServerLeavesTheClientGoesBackToTheTitleWithTheMessage()
	{
		Run alice = Start("Alice"), bob = Start("Bob");
		Hosts(alice, "", "until 接続しました");
		bob.Send(Join("") + "\nuntil 決定");
		alice.Wait();
		bob.Wait();
		alice.Send("quit");
		bob.Send("until scenes: TitleMenu");
		string client = bob.Wait("screen");
		Assert.Contains("Window \"ネットワーク切断\"\n  Label \"サーバーとの接続が切れました。", client);
	}

	// the title menu's online window: host on the game port with the password (on the deck screen, then the commands
	// `then` run), join it, or random matching with a deck
	void Hosts(Run run, string password, string then, string options = "")
	{
		run.Send("until Online\nclick Online\nwait 1\nclick 10800\ntype " + gamePort + "\nclick PASS:\nclick PASS:\ntype " + password + "\n" + options + "click 開始\nuntil 決定");
		run.Wait();
		run.Send(then);
	}
	string Join(string password) { return "until Online\nclick Online\nwait 1\nclick IP:\ntype 127.0.0.1:" + gamePort + "\nclick PASS:\ntype " + password + "\nclick 接続"; }
	/// <summary>
	/// A port of its own, so the two random-match runs never share one.
	/// </summary>
	string Random(string deck) { return "until Online\nclick Online\nwait 1\nclick 10800\ntype " + FreePort() + "\nclick 出撃準備\nuntil 決定\nwait 1\n" + deck + "\nclick 決定"; }

	// a player named so, the master server set in the config menu's network window, then a run from the title menu
	Run Start(string name, params string[] args)
	{
		var player = new Player();
		owned.Add(player);
		// This first run writes the name and master server into the player's save, which the Run
		// reads through Home.
		player.Run("wait 1\nclick Rename\nwait 1\ntype " + name + "\nclick OK\nwait 1\nclick Network\nwait 1\nclick マッチングサーバを変更する\nclick (規定値)\ntype 127.0.0.1:" + masterPort + "\nclick OK\nwait 1", "ConfigMenu");
		// Started at the title with everything unlocked, plus the test's own settings.
		var run = new Run(player.Home, new[] { "TitleMenu", Unlock, AllChars }.Concat(args).ToArray());
		owned.Add(run);
		return run;
	}

	static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		// Released so the game can bind it.
		l.Stop();
		return port;
	}

	// a run of the host fed commands as the test goes
	sealed class Run : IDisposable
	{
		readonly Process p;
		readonly List<string> output = new List<string>();
		/// <summary>
		/// Counts of `until` lines sent, their reports seen, and output lines already handed back.
		/// </summary>
		int sent, seen, taken;

		public Run(string home, string[] args)
		{
			var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
			psi.ArgumentList.Add(typeof(Host.Session).Assembly.Location);
			foreach (var a in args)
				psi.ArgumentList.Add(a);
			// Points the process at the player's config and save.
			psi.Environment["XDG_CONFIG_HOME"] = home;
			psi.WorkingDirectory = Player.Root();
			p = Process.Start(psi);
			DataReceivedEventHandler take = (s, e) => {
				lock (output) {
					// Null marks the end of the stream.
					if (e.Data == null) return;
					output.Add(e.Data);
					// Each line starting `until "` is counted as one report.
					if (e.Data.StartsWith("until \"")) seen++;
				}
			};
			p.OutputDataReceived += take;
			p.ErrorDataReceived += take;
			p.BeginOutputReadLine();
			p.BeginErrorReadLine();
		}

		public void Send(string commands)
		{
			// Counted before writing, so Wait knows how many reports to expect.
			sent += commands.Split('\n').Count(l => l.StartsWith("until "));
			p.StandardInput.WriteLine(commands);
		}

		// waits until every `until` sent so far has reported (each must have seen its text), runs the commands, returns what came
		public string Wait(string then = null)
		{
			if (then != null)
				Send(then + "\nuntil scenes:");
			var clock = Stopwatch.StartNew();
			while (true) {
				lock (output)
					if (seen >= sent || p.HasExited) {
						string s = string.Join("\n", output.Skip(taken)) + "\n";
						taken = output.Count;
						Assert.True(seen >= sent, "the run ended:\n" + s);
						// "not seen" in the output fails the step.
						Assert.DoesNotContain("not seen", s);
						return s;
					}
				// Each Wait gives up after 120 seconds with everything the run printed.
				Assert.True(clock.Elapsed.TotalSeconds < 120, "no report in time:\n" + string.Join("\n", output));
				Thread.Sleep(20);
			}
		}

		public void Dispose()
		{
			try {
				if (!p.HasExited) {
					// Asked to quit first, killed only if it has not exited after ten seconds.
					p.StandardInput.WriteLine("quit");
					if (!p.WaitForExit(10000))
						p.Kill();
				}
			} catch (Exception e) when (e is InvalidOperationException || e is IOException) { }
			p.Dispose();
		}
	}
}
