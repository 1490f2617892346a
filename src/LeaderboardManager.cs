/*
 * Maps each leaderboard name to per-platform identifiers. Scores are submitted and boards opened
 * through Prime31's PlayGameServices using the Android id. GetLeaderboard searches by name in
 * array order and returns null when nothing matches.
 */
using UnityEngine;

[System.Serializable]
public class Leaderboard
{
	public string name;
	public string androidID;
	public string macName;
	public int OKName;
	
	public Leaderboard(string n, string a, string m, int o)
	{
		name = n;
		androidID = a;
		macName = m;
		OKName = o;
	}
}
public class LeaderboardManager : SingletonScript<LeaderboardManager>
{
	public Leaderboard[] leaderboards;
	
	public void ReportScore(long score, string leaderboardName)
	{
		// Passes a context of 0 to the full overload.
		ReportScore(score, 0, leaderboardName);
	}
	
	public void ReportScore(long score, ulong context, string leaderboardName)
	{
		Leaderboard l = GetLeaderboard(leaderboardName);
		// The long score is cast to int before it is submitted.
		Prime31.PlayGameServices.submitScore(l.androidID, (int)score, string.Empty);
	}
	
	public void ShowLeaderboard(string name)
	{
		Leaderboard l = GetLeaderboard(name);
		Prime31.PlayGameServices.showLeaderboard(l.androidID);
	}
	
	public Leaderboard GetLeaderboard(string name)
	{
		foreach(Leaderboard l in leaderboards)
		{
			if(l.name == name)
			{
				return l;
			}
		}

		Debug.Log("Leaderboard not found: " + name);
		return null;
	}
}
