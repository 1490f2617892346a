/*
 * Results screen shown after a match, with one layout per mode: arcade team matches, the Hotspots
 * challenge and online multiplayer. Show fills the chosen layout with scores, sends analytics and
 * achievements, and starts GiveCoinsHelper, which grants coins outside multiplayer. Hide closes
 * every layout and restores the music. While the screen is visible, events from MultiplayerManager
 * update the rematch button, and most button handlers play a click and pass the press by message
 * to the GameManager object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndGameScreen : MonoBehaviour
{
	public Transform challengesTransform;
	public Transform arcadeTransform;
	public Transform hotspotsOnlineTransform;
	public Transform backgroundTransform;
	public Renderer leftTeamIcon, rightTeamIcon;

	public Transform headerTransform;
	public CCText headerText;

	public AudioClip endScreenClip;

	public UIButton rematchButton;
	public UIButton watchReplayButton;
	public CCText rematchButtonText;

	public ParticleSystem[] wonParticles;

	public UIScreen arcadeScreen;
	public UIScreen challengesScreen;
	public UIScreen hotspotsMultiplayerScreen;

	private bool visible;
	private bool hasCelebrated;

	/// <summary>
	/// Found lazily, set in OnEnable and cleared in OnDisable, so it refers to whichever instance
	/// is enabled.
	/// </summary>
	private static EndGameScreen s_Instance = null;
	public static EndGameScreen i
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(EndGameScreen)) as EndGameScreen;
				if (s_Instance == null) Debug.Log("Error: There needs to be exactly one EndGameScreen in the scene.");
			}
			return s_Instance;
		}
	}

	void OnDisable()
	{
		s_Instance = null;
		// Event subscriptions follow enable state, so a disabled screen gets no multiplayer
		// callbacks.
		MultiplayerManager.opponentDisconnectedEvent -= opponentDisconnectedEvent;
		MultiplayerManager.playerWantsRematchEvent -= playerWantsRematchEvent;
	}

	void OnEnable()
	{
		s_Instance = this;
		MultiplayerManager.opponentDisconnectedEvent += opponentDisconnectedEvent;
		MultiplayerManager.playerWantsRematchEvent += playerWantsRematchEvent;
	}

	public void Show(GameType gameType, EndGameType endGame, int leftScore, int rightScore, int ourScore, int opponentScore)
	{
		// Kept for Hotspots and other modes; the arcade branch overwrites it with a flat reward,
		// and multiplayer grants nothing.
		int earnedCoins = SingletonScript<GameManager>.i.CoinsForScore(ourScore);

		SingletonScript<MusicManager>.i.PlayTrack(endScreenClip);
		Utilityx.SetVisibility(backgroundTransform, true);

		if (gameType == GameType.Arcade)
		{
			arcadeScreen.Show();

			// The arcade display uses left and right scores, while the result and coins compare
			// ours with the opponent's.
			arcadeTransform.Find("Score/Left Score").GetComponent<CCText>().Text = leftScore.ToString();
			arcadeTransform.Find("Score/Right Score").GetComponent<CCText>().Text = rightScore.ToString();

			// A tie counts as a loss: 3 to 3 shows YOU LOST and earns 25 coins, a win earns 200.
			if (ourScore > opponentScore)
			{
				AchievementManager.ReportAchievement("WIN_TEAM_MATCH", 100.0f);

				arcadeTransform.Find("Result Text").GetComponent<CCText>().Text = "YOU WON!";
				earnedCoins = 200;
				arcadeTransform.Find("Coins Earned/Item").GetComponent<CCText>().Text = earnedCoins.ToString();
			}
			else
			{
				arcadeTransform.Find("Result Text").GetComponent<CCText>().Text = "YOU LOST";
				earnedCoins = 25;
				arcadeTransform.Find("Coins Earned/Item").GetComponent<CCText>().Text = earnedCoins.ToString();
			}

			var data = new Dictionary<string, string>();
			data["Score"] = ourScore.ToString();
			data["AI Score"] = opponentScore.ToString();
			data["Shots"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsMade.ToString();
			data["Shots Attempted"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsAttempted.ToString();
			data["Shots 3pt"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsMade3Pt.ToString();
			data["Shots Attempted 3pt"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsAttempted3Pt.ToString();
			data["Blocks"] = SingletonScript<PlayerManager>.i.MainPlayer.Blocks.ToString();
			data["Steals"] = SingletonScript<PlayerManager>.i.MainPlayer.Steals.ToString();
			data["Dunks"] = SingletonScript<PlayerManager>.i.MainPlayer.Dunks.ToString();
			data["Dunks Attempted"] = SingletonScript<PlayerManager>.i.MainPlayer.DunksAttempted.ToString();
			data["Record"] = SingletonScript<TeamMatchManager>.i.GetWins().ToString() + " / " + SingletonScript<TeamMatchManager>.i.GetLosses().ToString();

			// NextOpponent returning -1 marks the season's last match, logged under a separate
			// event name.
			if (SingletonScript<TeamMatchManager>.i.NextOpponent() != -1)
				AnalyticsManager.TrackEvent("Team Match End", data);
			else
				AnalyticsManager.TrackEvent("Team Season End", data);

			// Each team icon is set only when a team is found for that character id; otherwise it
			// keeps its earlier look.
			Team team = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<CharacterManager>.i.SelectedCharacterID);
			if (team != null)
			{
				leftTeamIcon.material.mainTexture = team.logoTex;
				leftTeamIcon.material.color = Color.white;
				leftTeamIcon.material.SetFloat("_Saturation", 1.0f);
			}

			Team opponent = SingletonScript<CharacterManager>.i.TeamForCharID(SingletonScript<PlayerManager>.i.OpponentID);
			if (opponent != null)
			{
				rightTeamIcon.material.mainTexture = opponent.logoTex;
				rightTeamIcon.material.color = Color.white;
				rightTeamIcon.material.SetFloat("_Saturation", 1.0f);
			}
		}
		else if (gameType == GameType.Hotspots)
		{
			string leaderboardKey = "HOTSPOTS_SCORE";

			challengesScreen.Show();
			challengesTransform.Find("Score/Score Text").GetComponent<CCText>().Text = leftScore.ToString();
			challengesTransform.Find("Coins Earned/Item").GetComponent<CCText>().Text = SingletonScript<GameManager>.i.CoinsForScore(ourScore).ToString();

			Scoreboard.i.Show();

			var data = new Dictionary<string, string>();
			data["Score"] = ourScore.ToString();
			data["Round Number"] = "Round" + SingletonScript<HotspotsGameManager>.i.RoundNumber.ToString();
			data["Shots"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsMade.ToString();
			data["Shots Attempted"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsAttempted.ToString();
			data["Shots 3pt"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsMade3Pt.ToString();
			data["Shots Attempted 3pt"] = SingletonScript<PlayerManager>.i.MainPlayer.ShotsAttempted3Pt.ToString();
			data["Dunks"] = SingletonScript<PlayerManager>.i.MainPlayer.Dunks.ToString();
			data["Dunks Attempted"] = SingletonScript<PlayerManager>.i.MainPlayer.DunksAttempted.ToString();
			AnalyticsManager.TrackEvent("Hotspots End", data);

            // The two thresholds are checked separately, so a score of 500 or more reports both
            // achievements.
            if(ourScore>=500)
            {
                AchievementManager.ReportAchievement("500_IN_HOTSPOTS", 100.0f);

            }

            if (ourScore>=250)
            {
                AchievementManager.ReportAchievement("250_IN_HOTSPOTS", 100.0f);

            }

			// hasCelebrated is never cleared, so the particles play at most once for this
			// instance, even after later high scores.
			if (SingletonScript<LocalHighScoreManager>.i.ScoreIsHighScore(ourScore, leaderboardKey) && !hasCelebrated)
			{
				foreach (ParticleSystem system in wonParticles) system.Play();
				hasCelebrated = true;
			}
		}
		else if (SingletonScript<GameManager>.i.MultiplayerGame)
		{
			// Reached only when the mode is neither Arcade nor Hotspots and the game is
			// multiplayer.
			Utilityx.SetVisibility(backgroundTransform, false);
			hotspotsMultiplayerScreen.Show();
			watchReplayButton.Hide();

			hotspotsOnlineTransform.Find("Header/Left Score/Score Text").GetComponent<CCText>().Text = leftScore.ToString() + " pts";
			hotspotsOnlineTransform.Find("Header/Right Score/Score Text").GetComponent<CCText>().Text = rightScore.ToString() + " pts";

            // The left score belongs to the server: the server sees itself on the left, the client
            // sees itself on the right.
            if (SingletonScript<MultiplayerManager>.i.isServer)
            {
				hotspotsOnlineTransform.Find("Header/Right Score/Name").GetComponent<CCText>().Text = SingletonScript<MultiplayerManager>.i.opponentName + " Scored";
				hotspotsOnlineTransform.Find("Header/Left Score/Name").GetComponent<CCText>().Text = "You Scored";
            }
            else
            {
				hotspotsOnlineTransform.Find("Header/Right Score/Name").GetComponent<CCText>().Text = "You Scored";
				hotspotsOnlineTransform.Find("Header/Left Score/Name").GetComponent<CCText>().Text = SingletonScript<MultiplayerManager>.i.opponentName + " Scored";
			}

			WinType winType = SingletonScript<MultiplayerManager>.i.winType;

			// Disconnects and quits take priority over the result; a winType outside the three
			// cases leaves the header text unchanged.
			if (endGame == EndGameType.ConnectionLost)
				headerText.Text = "Connection Lost";
			else if (endGame == EndGameType.OpponentQuit || endGame == EndGameType.Quit)
				headerText.Text = "Opponent Left";
			else if (winType == WinType.Win)
				headerText.Text = "You Won!";
			else if (winType == WinType.Draw)
				headerText.Text = "Draw";
			else if (winType == WinType.Loss)
				headerText.Text = "You Lost";

			var data = new Dictionary<string, string>();
			data["Score"] = ourScore.ToString();
			data["Their Score"] = opponentScore.ToString();
			data["Dunks"] = SingletonScript<PlayerManager>.i.MainPlayer.Dunks.ToString();
			data["Dunks Attempted"] = SingletonScript<PlayerManager>.i.MainPlayer.DunksAttempted.ToString();
			AnalyticsManager.TrackEvent("Shootout End", data);

            // A rematch needs a live connection; the event handlers below can still disable the
            // button while the screen is up.
            if (!SingletonScript<MultiplayerManager>.i.connected)
            {
				rematchButton.SetAcceptsInput(false);
				rematchButtonText.Text = "Opponent Left";
			}
            else
            {
				rematchButton.SetAcceptsInput(true);
				rematchButtonText.Text = "Rematch";
			}

			StartCoroutine("ShowReplayHelper");
		}

		// visible gates the two multiplayer event handlers.
		visible = true;

		// Started by name so the coin count can be passed as its argument.
		StartCoroutine("GiveCoinsHelper", earnedCoins);
	}

	IEnumerator ShowReplayHelper()
	{
		yield return new WaitForSeconds(2.0f);
	}

	IEnumerator GiveCoinsHelper(int earnedCoins)
	{
		// Coins are never granted in multiplayer. Otherwise the balance rises at once while
		// display updates are held off for 1.6 s, then turned back on.
		if (SingletonScript<GameManager>.i.MultiplayerGame)
			yield break;

		SingletonScript<CurrencyManager>.i.Give(earnedCoins);
		SingletonScript<CurrencyManager>.i.ShouldUpdateDisplay = false;
		yield return new WaitForSeconds(1.6f);
		SingletonScript<CurrencyManager>.i.ShouldUpdateDisplay = true;
	}

	public void Hide()
	{
		// All three layouts are hidden whichever one was shown, and RevertTrack pairs with
		// PlayTrack in Show.
		Utilityx.SetVisibility(backgroundTransform, false);

		arcadeScreen.Hide();
		challengesScreen.Hide();
		hotspotsMultiplayerScreen.Hide();

		SingletonScript<MusicManager>.i.RevertTrack();
		Scoreboard.i.Hide();

		visible = false;
	}

	void ResumeButtonPressed()
	{
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);

		// The press is forwarded only when a GameManager exists in the scene, and GameManager
		// needs a method of this same name to receive it.
		if (FindObjectOfType(typeof(GameManager)) != null)
			SingletonScript<GameManager>.i.gameObject.SendMessage("ResumeButtonPressed");
	}

	void RetryButtonPressed()
	{
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);

		if (FindObjectOfType(typeof(GameManager)) != null)
			SingletonScript<GameManager>.i.gameObject.SendMessage("RetryButtonPressed");
	}

	void ReplayButtonPressed()
	{
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);

		if (FindObjectOfType(typeof(GameManager)) != null)
			SingletonScript<GameManager>.i.gameObject.SendMessage("ReplayButtonPressed");
	}

	void ContinueButtonPressed()
	{
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);

		Hide();
		CoinUI.i.Hide();

		// Goes to the next team match if one remains, else to the season end screen.
		if (SingletonScript<TeamMatchManager>.i.NextOpponent() != -1)
			TeamMatchScreen.i.Show();
		else
			TeamMatchEndScreen.i.Show();
	}

	void StatsButtonPressed()
	{
		// Toggles between the scoreboard and the full missions view.
		if (Scoreboard.i.Visible)
		{
			Scoreboard.i.Hide();
			MissionsScreen.i.ShowFull();
        }
		else
		{
			Scoreboard.i.Show();
			MissionsScreen.i.Hide();
		}
	}

	void opponentDisconnectedEvent()
	{
		// Ignored while hidden, so a late event leaves the hidden button alone.
		if (!visible)
			return;

		rematchButton.SetAcceptsInput(false);
		rematchButtonText.Text = "Opponent Left";
	}

	void playerWantsRematchEvent()
	{
		if (!visible)
			return;

		// The local player's request is shown as waiting, and further presses are blocked.
		rematchButton.SetAcceptsInput(false);
		rematchButtonText.Text = "Waiting On Opponent";
	}

	void QuitButtonPressed()
	{
		if (FindObjectOfType(typeof(GameManager)) != null)
			SingletonScript<GameManager>.i.gameObject.SendMessage("QuitButtonPressed");
	}

	void WatchReplayPressed(UIButton button)
	{
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
	}

	void NewOpponentButtonPressed()
	{
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);

		// VSScreen is hidden only if one exists; then the current match is left and the matchmaker
		// opens for the same game type.
		if (FindObjectOfType(typeof(VSScreen)) != null)
			VSScreen.i.Hide();

		Utilityx.SetVisibility(headerTransform, false);
		rematchButton.Hide();

		SingletonScript<MultiplayerManager>.i.LeaveMatch();
		SingletonScript<MultiplayerManager>.i.ShowMatchmaker(SingletonScript<GameManager>.i.GameType);
	}
}
