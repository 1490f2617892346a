// Stand-in for Prime31's Flurry analytics plug-in (namespace Prime31): events are printed.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// Prints events instead of sending them to Flurry's service.
	/// </summary>
	public static class FlurryAnalytics
	{
		public static void startSession(string apiKey, bool enableCrashReporting) { Debug.Log("Flurry: session started"); }
		public static void logEvent(string name, bool timed) { Debug.Log("Flurry: " + name); }
		public static void logEvent(string name, Dictionary<string, string> parameters, bool timed) {
			Debug.Log("Flurry: " + name + (parameters == null ? "" : " " + string.Join(", ", parameters)));
		}
	}
}
