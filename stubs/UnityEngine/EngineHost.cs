// The engine's part that a player app does: the host API (outside the UnityEngine namespace) that runs frames,
// registers what each scene name builds, feeds input, seeds Random and names the PlayerPrefs file.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EngineHost
{
	// Clears every object, scene and clock, and opens an empty PlayerPrefs (or the given file).
	public static void Reset(string playerPrefsFile = null, int seed = 0) {
		Prime31.GPGMultiplayer.leaveRoom();
		Engine.Reset();
		Prime31.PlayGameServices.Reset();
		GoogleIAB.Reset();
		Supersonic.Reset();
		Input.fingers.Clear(); Input.heldKeys.Clear();
		EngineOutput.Lines.Clear();
		PlayerPrefs.Open(playerPrefsFile);
		UnityEngine.Random.InitState(seed);
	}

	public static void RegisterScene(string name, Action build) {
		Engine.scenes[name] = build;
		if (!Engine.sceneOrder.Contains(name)) Engine.sceneOrder.Add(name);
	}

	public static void LoadScene(string name) { Engine.LoadNow(name, false); }

	// Objects made inside build are prefabs: kept out of the scene, alive only in their clones.
	public static T Prefab<T>(Func<T> build) {
		bool was = Engine.assetMode;
		Engine.assetMode = true;
		try { return build(); } finally { Engine.assetMode = was; }
	}

	public static void Frames(int count) { for (int n = 0; n < count; n++) Engine.Frame(); }
	public static void Seconds(float seconds) { Frames(Mathf.CeilToInt(seconds / Time.frameTime)); }

	public static void Touch(int finger, Vector2 position) { Input.fingers[finger] = position; }
	public static void Release(int finger) { Input.fingers.Remove(finger); }
	public static void Key(string name, bool down) { if (down) Input.heldKeys.Add(name); else Input.heldKeys.Remove(name); }

	// The phone going to the background (true) or coming back (false).
	public static void ApplicationPause(bool paused) {
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
			Engine.Message((MonoBehaviour)o, "OnApplicationPause", paused, true);
	}

	// The screen point where a button's collider is seen: objects on layer 30 by the main camera, the
	// rest by the UI camera, as the game's buttons pick their raycast camera.
	public static Vector2 ScreenPointOf(GameObject g) {
		GameObject camObject = GameObject.FindWithTag(g.layer == 30 ? "MainCamera" : "UICamera") ?? GameObject.FindWithTag("MainCamera");
		Collider c = g.GetComponent<Collider>();
		Vector3 p = camObject.GetComponent<Camera>().WorldToScreenPoint(c != null ? c.bounds.center : g.transform.position);
		return new Vector2(p.x, p.y);
	}

	// Types into the open on-screen keyboard and closes it.
	public static void Type(string text) {
		if (TouchScreenKeyboard.current == null) return;
		TouchScreenKeyboard.current.text = text;
		TouchScreenKeyboard.current.closing = true;
	}

	public static IList<Exception> Exceptions { get { return Engine.exceptions; } }
	public static IList<string> Log { get { return EngineOutput.Lines; } }
	public static bool QuitRequested { get { return Application.quitRequested; } }
	public static void SavePrefs() { PlayerPrefs.Save(); }
}
