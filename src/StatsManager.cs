using UnityEngine;

/// <summary>
/// The game adds each game's stats into PlayerPrefs; Save writes them to disk.
/// </summary>
public class StatsManager : SingletonScript<StatsManager> {

	public void Save () {
		PlayerPrefs.Save();
	}
}
