using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A team-match season: five opponents, met in order, with the wins and losses so far. Kept in
/// PlayerPrefs, so a season goes on across launches.
/// </summary>
public class TeamMatchManager : SingletonScript<TeamMatchManager> {

	public const int SeasonLength = 5;

	public int GetWins () {
		return PlayerPrefsx.GetInt("TeamMatchWins", 0);
	}

	public int GetLosses () {
		return PlayerPrefsx.GetInt("TeamMatchLosses", 0);
	}

	public int GetMatchesPlayed () {
		return GetWins() + GetLosses();
	}

	/// <summary>
	/// The season's opponents in playing order; a new season is drawn when none is saved.
	/// </summary>
	public List<int> GetOpponents () {
		List<int> opponents = new List<int>();
		foreach (string id in PlayerPrefs.GetString("TeamMatchOpponents", "").Split(',')) {
			if (id.Length > 0) {
				opponents.Add(Utilityx.ParseInt(id));
			}
		}
		if (opponents.Count < SeasonLength) {
			opponents = DrawOpponents();
			SaveOpponents(opponents);
		}
		return opponents;
	}

	/// <summary>
	/// The next team to play, or -1 once the season's matches are all played.
	/// </summary>
	public int NextOpponent () {
		int played = GetMatchesPlayed();
		return played < SeasonLength ? GetOpponents()[played] : -1;
	}

	/// <summary>
	/// Easy for the first two matches, Medium for the next two, Hard for the last.
	/// </summary>
	public GameDifficulty DifficultyForMatch (int matchIndex) {
		if (matchIndex < 2) {
			return GameDifficulty.Easy;
		}
		return matchIndex < 4 ? GameDifficulty.Medium : GameDifficulty.Hard;
	}

	public void LogMatch (bool didWin) {
		if (didWin) {
			PlayerPrefsx.SetInt("TeamMatchWins", GetWins() + 1);
		} else {
			PlayerPrefsx.SetInt("TeamMatchLosses", GetLosses() + 1);
		}
	}

	/// <summary>
	/// True when this season's wins beat the best season saved.
	/// </summary>
	public bool IsRecord () {
		return GetWins() > PlayerPrefsx.GetInt("TeamMatchBestRecord", 0);
	}

	public void Reset () {
		PlayerPrefsx.SetInt("TeamMatchWins", 0);
		PlayerPrefsx.SetInt("TeamMatchLosses", 0);
		SaveOpponents(DrawOpponents());
	}

	/// <summary>
	/// Swaps the next opponent for a team not already in the season and not the player's own.
	/// </summary>
	public void ForceNewNextOpponent () {
		List<int> opponents = GetOpponents();
		int played = GetMatchesPlayed();
		if (played >= SeasonLength) {
			return;
		}
		List<int> candidates = Candidates();
		candidates.RemoveAll(id => opponents.Contains(id));
		if (candidates.Count == 0) {
			return;
		}
		opponents[played] = candidates[Random.Range(0, candidates.Count)];
		SaveOpponents(opponents);
	}

	List<int> Candidates () {
		CharacterManager cm = SingletonScript<CharacterManager>.i;
		Team own = cm.TeamForCharID(cm.SelectedCharacterID);
		List<int> ids = new List<int>();
		foreach (Team team in cm.teams) {
			if (own == null || team.id != own.id) {
				ids.Add(team.id);
			}
		}
		return ids;
	}

	List<int> DrawOpponents () {
		List<int> candidates = Candidates();
		List<int> opponents = new List<int>();
		while (opponents.Count < SeasonLength && candidates.Count > 0) {
			int pick = Random.Range(0, candidates.Count);
			opponents.Add(candidates[pick]);
			candidates.RemoveAt(pick);
		}
		return opponents;
	}

	void SaveOpponents (List<int> opponents) {
		PlayerPrefs.SetString("TeamMatchOpponents", string.Join(",", opponents.ConvertAll(id => id.ToString()).ToArray()));
	}
}
