// Stand-in for Prime31's Play Game Services plug-in (namespace Prime31): sign-in answers from the host's setting,
// and the leaderboards keep the scores submitted and report them back, best first.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	// What the host sets for the Play Games stand-ins.
	public static class PlayGamesSettings
	{
		public static bool SignedIn;
		public static string PlayerName = "Player";
		public static int RelayPort = 27900;
	}

	public class GPGPlayerInfo { public string name, playerId; }

	public class GPGScore
	{
		public string leaderboardId, displayName, playerId;
		public long value;
		public int rank;
	}

	public static class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action<List<GPGScore>> loadScoresSucceededEvent;
		internal static void SignedIn(string id) { if (authenticationSucceededEvent != null) authenticationSucceededEvent(id); }
		internal static void SignInFailed(string reason) { if (authenticationFailedEvent != null) authenticationFailedEvent(reason); }
		internal static void ScoresLoaded(List<GPGScore> scores) { if (loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores); }
	}

	public static class PlayGameServices
	{
		static bool signedIn;
		static readonly List<GPGScore> scores = new List<GPGScore>();

		/// <summary>
		/// Sign-in succeeds or fails only by PlayGamesSettings.SignedIn, and no account interface
		/// appears.
		/// </summary>
		public static void authenticate() {
			signedIn = PlayGamesSettings.SignedIn;
			Engine.Post(() => { if (signedIn) GPGManager.SignedIn(PlayGamesSettings.PlayerName); else GPGManager.SignInFailed("not signed in"); });
		}
		public static bool isSignedIn() { return signedIn; }
		public static GPGPlayerInfo getLocalPlayerInfo() { return signedIn ? new GPGPlayerInfo { name = PlayGamesSettings.PlayerName, playerId = PlayGamesSettings.PlayerName } : null; }
		/// <summary>
		/// Always null: no launch invitation exists here.
		/// </summary>
		public static string getLaunchInvitation() { return null; }

		// A player keeps only their best score on a board.
		public static void submitScore(string leaderboardId, long score, string tag) {
			// The tag is ignored, and scores live only in memory, under the local player name.
			if (!signedIn) return;
			GPGScore mine = scores.FirstOrDefault(s => s.leaderboardId == leaderboardId && s.playerId == PlayGamesSettings.PlayerName);
			if (mine == null) scores.Add(new GPGScore { leaderboardId = leaderboardId, playerId = PlayGamesSettings.PlayerName, displayName = PlayGamesSettings.PlayerName, value = score });
			else if (score > mine.value) mine.value = score;
		}
		/// <summary>
		/// Only logs; no leaderboard interface is shown.
		/// </summary>
		public static void showLeaderboard(string leaderboardId) { Debug.Log("Play Games: leaderboard " + leaderboardId); }

		public static void loadScoresForLeaderboard(string leaderboardId) {
			List<GPGScore> board = scores.Where(s => s.leaderboardId == leaderboardId).OrderByDescending(s => s.value).ToList();
			for (int i = 0; i < board.Count; i++) board[i].rank = i + 1;
			Engine.Post(() => GPGManager.ScoresLoaded(board));
		}
		internal static void Reset() { signedIn = false; scores.Clear(); }
	}
}
