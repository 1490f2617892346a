// The start: does the engine's part for the game's scripts. It registers the scenes, loads the logo scene, runs
// frames, feeds the input script's touches, keys and answers, and prints the game's log and what the screen's
// texts say as they change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class HostMain
{
	public static int Main(string[] args) {
		string prefs = null, script = null;
		int seed = 0;
		float seconds = 30;
		bool realtime = false;
		for (int i = 0; i < args.Length; i++) {
			string value = i + 1 < args.Length ? args[i + 1] : null;
			switch (args[i]) {
				case "--prefs": prefs = value; i++; break;
				case "--seed": seed = int.Parse(value); i++; break;
				case "--seconds": seconds = float.Parse(value, CultureInfo.InvariantCulture); i++; break;
				case "--script": script = value; i++; break;
				case "--signed-in": Prime31.PlayGamesSettings.SignedIn = true; break;
				case "--player": Prime31.PlayGamesSettings.PlayerName = value; i++; break;
				case "--relay-port": Prime31.PlayGamesSettings.RelayPort = int.Parse(value); realtime = true; i++; break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		Start(prefs, seed);
		CCText.TextChanged += t => Console.WriteLine("[text] " + Path(t.transform) + ": " + t.Text);
		Run(script == null ? new string[0] : File.ReadAllLines(script), seconds, realtime);
		EngineHost.SavePrefs();
		return 0;
	}

	// Registers the scenes and loads the first one.
	public static void Start(string prefs, int seed) {
		EngineHost.Reset(prefs, seed);
		Build.buttonSlot = 0;
		EngineHost.RegisterScene("Logo", Globals.Logo);
		Hangar.Register();
		EngineHost.LoadScene("Logo");
	}

	// Runs until the given game time, doing each script line at its time: "<seconds> touch <x> <y>",
	// "<seconds> press <object path>" (touch it and hold), "<seconds> release", "<seconds> tap <object path>", "<seconds> key <name>", "<seconds> alert <button>",
	// "<seconds> type <text>". With realtime set, frames keep to the clock so two copies share match time.
	public static void Run(IEnumerable<string> script, float seconds, bool realtime) {
		List<string[]> lines = new List<string[]>();
		foreach (string line in script) {
			string l = line.Trim();
			if (l.Length > 0 && !l.StartsWith("#")) lines.Add(l.Split(new[] { ' ' }, 3));
		}
		DateTime begun = DateTime.UtcNow;
		int next = 0;
		List<string> held = new List<string>();
		while (Time.realtimeSinceStartup < seconds && !EngineHost.QuitRequested) {
			foreach (string key in held) EngineHost.Key(key, false);
			held.Clear();
			while (next < lines.Count && float.Parse(lines[next][0], CultureInfo.InvariantCulture) <= Time.realtimeSinceStartup) {
				Do(lines[next++], held);
			}
			EngineHost.Frames(1);
			if (realtime) {
				double ahead = Time.realtimeSinceStartup - (DateTime.UtcNow - begun).TotalSeconds;
				if (ahead > 0) System.Threading.Thread.Sleep((int)(ahead * 1000));
			}
		}
	}

	static void Do(string[] line, List<string> held) {
		string arg = line.Length > 2 ? line[2] : "";
		switch (line[1]) {
			case "touch":
				string[] xy = arg.Split(' ');
				EngineHost.Touch(0, new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
				break;
			case "release": EngineHost.Release(0); break;
			case "press":
				GameObject pressed = GameObject.Find(arg);
				if (pressed == null) { Debug.Log("Host: nothing to press at " + arg); break; }
				EngineHost.Touch(0, EngineHost.ScreenPointOf(pressed));
				break;
			case "tap":
				GameObject g = GameObject.Find(arg);
				if (g == null) { Debug.Log("Host: nothing to tap at " + arg); break; }
				EngineHost.Touch(0, EngineHost.ScreenPointOf(g));
				EngineHost.Frames(2);
				EngineHost.Release(0);
				break;
			case "key": EngineHost.Key(arg, true); held.Add(arg); break;
			case "alert": Prime31.EtceteraAndroid.Answer(arg); break;
			case "type": EngineHost.Type(arg); break;
			default: Debug.Log("Host: unknown action " + line[1]); break;
		}
	}

	static string Path(Transform t) {
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
