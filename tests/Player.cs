// Plays the game as a user does: runs the host as its own process with typed commands, one save folder a player.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

public sealed class Player : IDisposable
{
	public readonly string Home = Directory.CreateTempSubdirectory("utg-test-").FullName;

	public string SaveFile { get { return Path.Combine(Home, "UTG", "thbsave.dat"); } }

	// runs the host from its first scene (or the scene and Type.field=value pairs in args) with the commands, one a line; returns all it printed
	public string Run(string commands, params string[] args)
	{
		var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		psi.ArgumentList.Add(typeof(Host.Session).Assembly.Location);
		foreach (var a in args)
			psi.ArgumentList.Add(a);
		psi.Environment["XDG_CONFIG_HOME"] = Home;
		psi.WorkingDirectory = Root(); // the host finds src/Resources from its working folder
		using (var p = Process.Start(psi)) {
			// Both streams are drained concurrently before any input is written. Reading one to
			// its end while the other's pipe fills would stall the host and hang the test.
			var err = p.StandardError.ReadToEndAsync();
			var output = p.StandardOutput.ReadToEndAsync();
			// The trailing quit always ends the host, even when the commands do not. Carriage
			// returns are dropped so that commands written with CRLF line endings still arrive as
			// single lines.
			p.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
			p.StandardInput.Close();
			Assert.True(p.WaitForExit(600000), "the host did not end");
			return output.Result + err.Result;
		}
	}

	// changes this player's save file as the game would (the game's static SaveData, pointed at the player's folder)
	public void Save(Action change)
	{
		// This is the same lock object SpecaTests holds with Monitor. SaveData and the environment
		// variable are process-wide, so only one player's save may be pointed at at a time.
		lock (typeof(SaveData)) {
			string home = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
			SaveData.ForceReload();
			change();
			SaveData.Save();
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
		}
	}

	// what Run returned, cut at each `screen` (the part before the first one comes first)
	public static string[] Screens(string output) { return output.Split("scenes: "); }

	// the project's root folder
	internal static string Root([CallerFilePath] string here = "")
	{
		// here is the compile-time path of this file, so its folder's parent is the project root.
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), ".."));
	}

	public void Dispose()
	{
		Directory.Delete(Home, true);
	}
}
