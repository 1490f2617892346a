using UnityEngine;
using System;

/// <summary>
/// Missions are met one after another, in order; the index of the current one is saved in
/// PlayerPrefs. Every missionsPerLevel missions make a level of missions.
/// </summary>
public class MissionManager : SingletonScript<MissionManager> {

	public static event Action<Mission, bool> completedMissionEvent;

	public Mission[] missions;
	public int missionsPerLevel = 3;

	private bool completedMission;
	public bool CompletedMission { get { return completedMission; } }
	private Player completedBy;

	public int MissionIndex {
		get { return PlayerPrefs.GetInt("MissionIndex", 0); }
	}

	/// <summary>
	/// The mission being played for, or null once all are met.
	/// </summary>
	public Mission Current {
		get { return MissionIndex < missions.Length ? missions[MissionIndex] : null; }
	}

	/// <summary>
	/// Checks the game just played against the current mission and moves on when it is met. A game
	/// meets one mission at most, though a hotspots game's end saves twice.
	/// </summary>
	public void Save () {
		if (completedMission && completedBy == PlayerManager.i.MainPlayer) {
			return;
		}
		Mission mission = Current;
		completedMission = mission != null && StatForGame(mission.stat) >= mission.target;
		if (!completedMission) {
			return;
		}
		completedBy = PlayerManager.i.MainPlayer;
		int index = MissionIndex + 1;
		PlayerPrefs.SetInt("MissionIndex", index);
		if (completedMissionEvent != null) {
			completedMissionEvent(mission, index % missionsPerLevel == 0);
		}
	}

	int StatForGame (string stat) {
		Player p = PlayerManager.i.MainPlayer;
		switch (stat) {
			case "ShotsMade": return p.ShotsMade + p.ShotsMade3Pt;
			case "ShotsMade3Pt": return p.ShotsMade3Pt;
			case "Dunks": return p.Dunks;
			case "Steals": return p.Steals;
			case "Blocks": return p.Blocks;
			case "Score": return SingletonScript<CourtManager>.i.OurScore();
		}
		return 0;
	}
}
