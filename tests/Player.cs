using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

// Plays an input script through the example, as a player starts the game, in a process of its
// own with its own saved game and a fixed random seed.
public class Player
{
	public readonly string PrefsPath = Path.Combine (Path.GetTempPath (), "prefs-" + Guid.NewGuid () + ".txt");
	// The loopback address of this player's time server, its own so that players can run at once.
	public readonly string TimeServer = "127.0.0." + (2 + Math.Abs (Guid.NewGuid ().GetHashCode ()) % 198);
	public string Language = "English";
	public string Seed = "7";
	public string Output { get; private set; }
	public int ExitCode { get; private set; }

	// A saved game to start from: whole-number values under their PlayerPrefs keys.
	public Player Saved (string key, int value)
	{
		File.AppendAllText (PrefsPath, "i\t" + key + "\t" + value + "\n");
		return this;
	}

	public Player Play (string script, params string[] flags)
	{
		string scriptPath = Path.GetTempFileName ();
		File.WriteAllText (scriptPath, script);
		ProcessStartInfo info = new ProcessStartInfo ("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		info.ArgumentList.Add (Path.Combine (AppContext.BaseDirectory, "Example.dll"));
		info.ArgumentList.Add (scriptPath);
		foreach (string flag in flags)
			info.ArgumentList.Add (flag);
		info.Environment ["UNITY_PLAYERPREFS"] = PrefsPath;
		info.Environment ["UNITY_RANDOM_SEED"] = Seed;
		info.Environment ["EXAMPLE_LOG"] = "1";
		info.Environment ["NTP_SERVERS"] = TimeServer;
		info.Environment ["UNITY_SYSTEM_LANGUAGE"] = Language;
		using (Process p = Process.Start (info)) {
			var stderr = p.StandardError.ReadToEndAsync ();
			string stdout = p.StandardOutput.ReadToEnd ();
			Output = stderr.Result + stdout;
			p.WaitForExit ();
			ExitCode = p.ExitCode;
		}
		Assert.True (ExitCode == 0, Output);
		return this;
	}

	// The lines of the n-th `screen` (from 0).
	public string[] Screen (int n)
	{
		string[] parts = Output.Split ("== screen at ");
		return parts [n + 1].Split ('\n').Skip (1).TakeWhile (l => !l.StartsWith ("== ")).ToArray ();
	}

	public bool Logged (string text) { return Output.Contains (text); }

	public Dictionary<string, string> Prefs ()
	{
		Dictionary<string, string> d = new Dictionary<string, string> ();
		foreach (string line in File.ReadAllLines (PrefsPath)) {
			string[] parts = line.Split ('\t');
			d [parts [1]] = parts [2];
		}
		return d;
	}
}
