// Stand-in for the engine's (UnityEngine) runtime services: Time, Debug, Application, scenes, Screen, SystemInfo,
// QualitySettings, PlayerPrefs and the attributes the code puts on its classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's clock, log, application, screen, device, quality, preference and
	/// scene-loading services for a headless run, handing scene loads to Engine and collecting log
	/// lines in EngineOutput.
	/// </summary>
	public static class Time
	{
		public const float frameTime = 1f / 60f;
		static float scale = 1;
		public static float deltaTime { get; private set; }
		// Kept in double, as the engine keeps its clock, so a 0.001 time scale still moves it late in a session.
		static double now, unscaledNow;
		public static float time { get { return (float)now; } }
		public static float unscaledTime { get { return (float)unscaledNow; } }
		/// <summary>
		/// Follows the stepped clock rather than the wall clock, unlike Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }
		internal static float levelLoadTime;
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }
		/// <summary>
		/// Each call is one fixed 1/60 second step, so deltaTime, unlike Unity's, never follows
		/// real elapsed time.
		/// </summary>
		internal static void Advance() { frameCount++; deltaTime = frameTime * scale; now += deltaTime; unscaledNow += frameTime; }
		internal static void ResetClock() { scale = 1; deltaTime = 0; now = 0; unscaledNow = 0; frameCount = 0; levelLoadTime = 0; }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineOutput.Write(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { EngineOutput.Write("Error: " + message); }
		/// <summary>
		/// The DrawLine overloads draw nothing here, unlike Unity, which shows the line in the
		/// Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float duration) { }
	}

	// Where the engine's log goes: standard output, and a list the host reads.
	public static class EngineOutput
	{
		public static readonly List<string> Lines = new List<string>();
		public static TextWriter Writer = Console.Out;
		public static void Write(string line) {
			Lines.Add(line);
			if (Writer != null) Writer.WriteLine(line);
		}
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		// The store's tamper check is not available headless: there is no signed package to check, and genuine
		// reads true as the engine reports it then.
		public static bool genuine { get { return true; } }
		public static bool genuineCheckAvailable { get { return false; } }
		public static string loadedLevelName { get { return Engine.loadedScene; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name, null, false); }
		/// <summary>
		/// OpenURL, Quit and CaptureScreenshot only log here, and Quit also sets quitRequested. No
		/// browser opens, the process keeps running and no image file is written, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); quitRequested = true; }
		internal static bool quitRequested;
		public static void CaptureScreenshot(string file, int superSize) { Debug.Log("CaptureScreenshot: " + file); }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class SystemInfo
	{
		public static int graphicsShaderLevel = 30;
		public static string deviceModel = "Headless";
		public static string deviceUniqueIdentifier = "headless-device";
	}

	public static class QualitySettings
	{
		static int level = 2;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		internal static string file;

		internal static void Open(string path) {
			file = path;
			values = new Dictionary<string, object>();
			if (path == null || !File.Exists(path)) return;
			foreach (KeyValuePair<string, JsonElement> e in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))) {
				if (e.Value.ValueKind == JsonValueKind.String) values[e.Key] = e.Value.GetString();
				else if (e.Value.TryGetInt32(out int i)) values[e.Key] = i;
				else values[e.Key] = e.Value.GetSingle();
			}
		}
		public static void Save() { if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values)); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
	}

	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
		public static void LoadScene(string name, LoadSceneMode mode) { Engine.RequestLoad(name, null, mode == LoadSceneMode.Additive); }
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) {
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(name, op, mode == LoadSceneMode.Additive);
			return op;
		}
	}
}
