using UnityEngine;

/// <summary>
/// The game's saved values, kept through PlayerPrefs.
/// </summary>
public static class PlayerPrefsx {

	public static int GetInt (string key, int defaultValue = 0) {
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt (string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	public static void SetString (string key, string value) {
		PlayerPrefs.SetString(key, value);
	}
}
