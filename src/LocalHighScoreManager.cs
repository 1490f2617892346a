using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The best scores on this device, best first, ten per leaderboard, saved in PlayerPrefs under
/// "LocalScores" one score a line: leaderboard, name, score and metadata split by tabs.
/// </summary>
public class LocalHighScoreManager : SingletonScript<LocalHighScoreManager> {

	public string defaultName = "Player";
	public int scoresKept = 10;

	private Dictionary<string, List<LocalScore>> localScoresDict = new Dictionary<string, List<LocalScore>>();
	public Dictionary<string, List<LocalScore>> LocalScoresDict { get { return localScoresDict; } }

	private LocalScore mostRecentScore;
	public LocalScore MostRecentScore { get { return mostRecentScore; } }

	private string mostRecentScoreLeaderboard;
	public string MostRecentScoreLeaderboard { get { return mostRecentScoreLeaderboard; } }

	void Awake () {
		foreach (string line in PlayerPrefs.GetString("LocalScores", "").Split('\n')) {
			string[] parts = line.Split('\t');
			if (parts.Length == 4) {
				Scores(parts[0]).Add(new LocalScore(parts[1], Utilityx.ParseInt(parts[2]), parts[3]));
			}
		}
	}

	List<LocalScore> Scores (string leaderboard) {
		if (!localScoresDict.ContainsKey(leaderboard)) {
			localScoresDict[leaderboard] = new List<LocalScore>();
		}
		return localScoresDict[leaderboard];
	}

	void SaveScores () {
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, List<LocalScore>> board in localScoresDict) {
			foreach (LocalScore s in board.Value) {
				lines.Add(board.Key + "\t" + s.name + "\t" + s.score + "\t" + s.metadata);
			}
		}
		PlayerPrefs.SetString("LocalScores", string.Join("\n", lines.ToArray()));
	}

	/// <summary>
	/// Kept in order, a new score below an equal one; a score below the last kept one drops out.
	/// </summary>
	public void ReportScore (string name, int score, string metadata, string leaderboard) {
		List<LocalScore> scores = Scores(leaderboard);
		LocalScore entry = new LocalScore(name, score, metadata);
		int index = scores.FindIndex(s => s.score < score);
		scores.Insert(index < 0 ? scores.Count : index, entry);
		if (scores.Count > scoresKept) {
			scores.RemoveRange(scoresKept, scores.Count - scoresKept);
		}
		mostRecentScore = scores.Contains(entry) ? entry : null;
		mostRecentScoreLeaderboard = leaderboard;
		SaveScores();
	}

	/// <summary>
	/// True when nothing kept beats score, so a score just reported as the best still counts; no
	/// points are never a high score.
	/// </summary>
	public bool ScoreIsHighScore (int score, string leaderboard) {
		return score > 0 && score >= GetScore(leaderboard);
	}

	public int GetScore (string leaderboard) {
		List<LocalScore> scores = Scores(leaderboard);
		return scores.Count > 0 ? scores[0].score : 0;
	}

	/// <summary>
	/// Names the most recent score when it matches, else the first kept score of that value.
	/// </summary>
	public void UpdateScoreName (string name, int score, string leaderboard) {
		LocalScore entry = mostRecentScore != null && mostRecentScore.score == score && mostRecentScoreLeaderboard == leaderboard
			? mostRecentScore : Scores(leaderboard).Find(s => s.score == score);
		if (entry == null) {
			return;
		}
		entry.name = name;
		defaultName = name;
		SaveScores();
	}
}
