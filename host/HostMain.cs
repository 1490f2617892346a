// The start: does the engine's part for the game's scripts and runs frames.
using System;
using UnityEngine;

public static class HostMain
{
	public static int Main(string[] args) {
		string prefs = null;
		int seed = 0;
		float seconds = 10;
		for (int i = 0; i + 1 < args.Length; i += 2) {
			switch (args[i]) {
				case "--prefs": prefs = args[i + 1]; break;
				case "--seed": seed = int.Parse(args[i + 1]); break;
				case "--seconds": seconds = float.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture); break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		EngineHost.Reset(prefs, seed);
		EngineHost.Seconds(seconds);
		EngineHost.SavePrefs();
		return 0;
	}
}
