using System.IO;
using UnityEngine;

// Starts the program as the host does, from a PlayerPrefs file with the given JSON, and drives it.
static class Game
{
	// Returns the PlayerPrefs file, so a test can start again from what the game saved.
	public static string Start(string prefsJson = "{\"FinishedTutorial\":1}") {
		string prefs = Path.GetTempFileName();
		File.WriteAllText(prefs, prefsJson);
		EngineOutput.Writer = null;
		HostMain.Start(prefs, 1);
		return prefs;
	}

	public static void Until(float seconds) {
		HostMain.Run(new string[0], seconds, false);
	}

	public static void Tap(string path) {
		GameObject g = GameObject.Find(path);
		Xunit.Assert.True(g != null, "nothing at " + path);
		EngineHost.Touch(0, EngineHost.ScreenPointOf(g));
		EngineHost.Frames(2);
		EngineHost.Release(0);
		EngineHost.Seconds(0.5f);
	}

	// Two taps a few frames apart, the second while the first one's work is still under way.
	public static void DoubleTap(string path) {
		EngineHost.Touch(0, EngineHost.ScreenPointOf(GameObject.Find(path)));
		EngineHost.Frames(2);
		EngineHost.Release(0);
		EngineHost.Frames(2);
		Tap(path);
	}

	// A dunk near the right basket with a full bar, the bar stopped on its target (or well off it).
	public static void Dunk(Player player, bool onTarget = true) {
		player.transform.position = new Vector3(10, 0, 0);
		player.DunkPower = 1;
		EngineHost.Frames(2);
		Tap(Shoot);
		Xunit.Assert.True(player.IsDunking());
		Transform bar = FloatingDunkBar.i.barTransform, target = FloatingDunkBar.i.targetBarTransform;
		System.Func<float> off = () => Mathf.Abs(bar.position.x - target.position.x);
		for (int n = 0; n < 120 && (onTarget ? off() > 0.3f : off() < 1.3f); n++) EngineHost.Frames(1);
		EngineHost.Touch(0, new Vector2(640, 360));
		EngineHost.Frames(2);
		EngineHost.Release(0);
	}

	// A key down for one frame, then up.
	public static void Key(string name) {
		EngineHost.Key(name, true);
		EngineHost.Frames(1);
		EngineHost.Key(name, false);
	}

	public static void Hold(string path, float seconds) {
		EngineHost.Touch(0, EngineHost.ScreenPointOf(GameObject.Find(path)));
		EngineHost.Seconds(seconds);
		EngineHost.Release(0);
		EngineHost.Frames(2);
	}

	public static bool Shown(string path) {
		GameObject g = GameObject.Find(path);
		if (g == null) return false;
		UIScreen screen = g.GetComponent<UIScreen>();
		return screen != null ? screen.Visible : g.GetComponent<UIButton>().Visible;
	}

	// Runs frames until the screen at path shows, for at most a minute of game time.
	public static void WaitFor(string path) {
		for (int n = 0; n < 3600 && !Shown(path); n++) EngineHost.Frames(1);
		Xunit.Assert.True(Shown(path), path + " never showed");
		EngineHost.Seconds(1);
	}

	// From the title's main menu into a game of the given menu buttons.
	public static void Play(params string[] buttons) {
		WaitFor("3D Menus/Main");
		foreach (string b in buttons) Tap(b);
		EngineHost.Seconds(6);
	}

	// Drags the on-screen joystick from its centre toward dir (screen axes) for the given time, or until done says so.
	public static void Move(Vector2 dir, float seconds, System.Func<bool> done = null) {
		Transform stick = GameObject.Find("Controller Camera/Controller/Joystick").transform;
		Vector3 centre = GameObject.Find("Controller Camera").GetComponent<Camera>().WorldToScreenPoint(stick.position);
		EngineHost.Touch(0, new Vector2(centre.x, centre.y) + dir * 60f);
		for (int n = Mathf.CeilToInt(seconds / Time.frameTime); n > 0 && (done == null || !done()); n--) EngineHost.Frames(1);
		EngineHost.Release(0);
		EngineHost.Seconds(0.3f);
	}

	public const string Shoot = "Controller Camera/Controller/Right Button";
	public const string Pass = "Controller Camera/Controller/Left Button";
}
