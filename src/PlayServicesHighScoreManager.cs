using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Leaderboard scores loaded from Play Games, best first, per leaderboard id.
/// </summary>
public class PlayServicesHighScoreManager : SingletonScript<PlayServicesHighScoreManager> {

	public static event Action scoresUpdated;

	private Dictionary<string, List<GPGScore>> scores = new Dictionary<string, List<GPGScore>>();
	private Queue<string> pending = new Queue<string>();
	private string[] asked = new string[0];

	void OnEnable () {
		GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
		GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
	}

	void OnDisable () {
		GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
	}

	public void UpdateScores (string[] leaderboardIds) {
		asked = leaderboardIds;
		if (!PlayGameServices.isSignedIn()) {
			return;
		}
		foreach (string id in leaderboardIds) {
			pending.Enqueue(id);
			PlayGameServices.loadScoresForLeaderboard(id);
		}
	}

	// Scores asked for while signed out load once sign-in succeeds.
	void authenticationSucceededEvent (string userID) {
		UpdateScores(asked);
	}

	/// <summary>
	/// The first count scorers, or all of them for -1; empty until loaded.
	/// </summary>
	public List<GPGScore> AllScorers (string leaderboardId, int count) {
		List<GPGScore> list;
		if (!scores.TryGetValue(leaderboardId, out list)) {
			return new List<GPGScore>();
		}
		return count < 0 || count >= list.Count ? list : list.GetRange(0, count);
	}

	void loadScoresSucceededEvent (List<GPGScore> loaded) {
		// Loads answer in the order they were asked for.
		if (pending.Count == 0) {
			return;
		}
		scores[pending.Dequeue()] = loaded;
		if (scoresUpdated != null) {
			scoresUpdated();
		}
	}
}
