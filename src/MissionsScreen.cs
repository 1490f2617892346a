/*
 * A UIScreen that shows the current mission's description, or a completion message when there is
 * no current mission, along with the mission index over the total. The static accessor searches
 * the scene for the instance and caches it, and enabling or disabling the screen sets or clears
 * that cache.
 */
using UnityEngine;

/// <summary>
/// Lists the current mission and how many are met.
/// </summary>
public class MissionsScreen : UIScreen {
	public CCText missionText;
	public CCText progressText;

	private static MissionsScreen s_Instance = null;
	public static MissionsScreen i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(MissionsScreen)) as MissionsScreen;

				if (s_Instance == null) {
					Debug.Log("Error: There needs to be exactly one MissionsScreen in the scene.");
				}
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// Reads only the cache and never searches the scene, unlike i.
	/// </summary>
	public static bool Exists () {
		return s_Instance != null;
	}

	private void OnDisable () {
		s_Instance = null;
	}

	private void OnEnable () {
		s_Instance = this;
	}

	public void ShowFull () {
		Show();
		MissionManager missions = SingletonScript<MissionManager>.i;
		Mission current = missions.Current;
		missionText.Text = current != null ? current.description : "ALL MISSIONS COMPLETE";
		progressText.Text = missions.MissionIndex + " / " + missions.missions.Length;
	}
}
