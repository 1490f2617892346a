/*
 * Sends named events to two analytics back ends: Flurry through the Prime31 plugin, and Unity
 * Analytics custom events. Start opens the Flurry session, and the static tracking methods can
 * then be called from anywhere. Screen views are logged as a single event named "Screen View" that
 * carries the screen name as a parameter.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Prime31;

public class AnalyticsManager : MonoBehaviour {

	private string flurryiOSKey = "YOUR_FLURRY_IOS_KEY";
	private string FlurryAnalyticsKey = "YOUR_FLURRY_ANALYTICS_KEY";
	private string localyticsAndroidKey = "YOUR_LOCALYTICS_ANDROID_KEY";
	
	
	
	private void Start () {
		
		Prime31.FlurryAnalytics.startSession(FlurryAnalyticsKey, false);
	}
	
	public static void TrackEvent (string name) {
		
		Prime31.FlurryAnalytics.logEvent(name, false);
		
		UnityEngine.Analytics.Analytics.CustomEvent(name, null);
	}
	
	public static void TrackEvent (string name, Dictionary<string, string> metaDict) {
		
		Prime31.FlurryAnalytics.logEvent(name, metaDict, false);
		
		// Convert to dictionary <string, object>
		Dictionary<string, object> fixedDict = new Dictionary<string, object>();
		// Copies each string pair into a dictionary with object values. metaDict must not be null,
		// because this loop throws after Flurry has already logged the event.
		foreach (KeyValuePair<string, string> row in metaDict)
			fixedDict[row.Key] = row.Value;
			
		UnityEngine.Analytics.Analytics.CustomEvent(name, fixedDict);
		
	}
	
	/// <summary>
	/// Logs a "Screen View" event with the screen's name.
	/// </summary>
	public static void TrackScreen (string name) {
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["Screen"] = name;
		TrackEvent("Screen View", parameters);
	}
	
	private void OnApplicationPause (bool p) {
		
		if (!p)
			return;
	}
}
