// The engine's part: registers the two scenes as levels 0 and 1, loads level 0, runs the frames at
// a fixed frame time and plays an input script. No game logic lives here.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
	const float FrameTime = 1f / 30f;

	static int Main (string[] args)
	{
		string script = null;
		NtpResponder ntp = null;
		foreach (string arg in args) {
			if (arg == "--drivers")
				Scenes.WithDrivers = true;
			else if (arg == "--ntp")
				ntp = new NtpResponder (System.Net.IPAddress.Parse ((Environment.GetEnvironmentVariable ("NTP_SERVERS") ?? "127.0.0.1").Split (',') [0]));
			else
				script = arg;
		}
		if (script == null) {
			Console.Error.WriteLine ("usage: example <input script> [--drivers] [--ntp]");
			return 2;
		}
		Host.LogWriter = Environment.GetEnvironmentVariable ("EXAMPLE_LOG") == "1" ? Console.Error : null;
		Scenes.Register ();
		Host.LoadLevel (0);
		Play (File.ReadAllLines (script), Console.Out);
		int exceptions = Host.Exceptions.Count;
		Host.Reset ();
		if (ntp != null)
			ntp.Dispose ();
		return exceptions == 0 ? 0 : 1;
	}

	// Plays the lines of an input script: wait S, swipe left|right|up|down, tap, click X Y,
	// key escape, screen. Points are in GUI coordinates, as `screen` prints them.
	public static void Play (string[] lines, TextWriter output)
	{
		foreach (string raw in lines) {
			string line = raw.Trim ();
			if (line.Length == 0 || line.StartsWith ("#"))
				continue;
			string[] w = line.Split (new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			Vector2 center = new Vector2 (Screen.width / 2f, Screen.height / 2f);
			switch (w [0]) {
			case "wait":
				Host.Run (float.Parse (w [1], CultureInfo.InvariantCulture), FrameTime);
				break;
			case "swipe":
				Vector2 d = w [1] == "left" ? new Vector2 (-1, 0) : w [1] == "right" ? new Vector2 (1, 0) : w [1] == "up" ? new Vector2 (0, -1) : new Vector2 (0, 1);
				Host.Swipe (center, center + d * Screen.width * 0.3f, 4);
				break;
			case "tap":
				Host.Tap (center);
				break;
			case "click":
				Host.Tap (new Vector2 (float.Parse (w [1], CultureInfo.InvariantCulture), float.Parse (w [2], CultureInfo.InvariantCulture)));
				break;
			case "key":
				Host.Key (w [1] == "escape" ? KeyCode.Escape : (KeyCode)Enum.Parse (typeof (KeyCode), w [1], true));
				break;
			case "screen":
				output.WriteLine ("== screen at " + Time.realtimeSinceStartup.ToString ("0.0", CultureInfo.InvariantCulture) + "s");
				if (Host.LastRepaint != null)
					foreach (Host.DrawCall call in Host.LastRepaint)
						output.WriteLine (call);
				foreach (string text in Host.VisibleTexts ())
					output.WriteLine ("text3d " + text);
				break;
			default:
				output.WriteLine ("unknown input: " + line);
				break;
			}
			while (Host.InputPending && !Host.QuitRequested)
				Host.Frame (FrameTime);
			if (!Host.QuitRequested)
				Host.Frame (FrameTime);
			if (Host.QuitRequested) {
				output.WriteLine ("== the game quit");
				return;
			}
		}
	}
}
