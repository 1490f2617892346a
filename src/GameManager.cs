/*
 * Runs a match from launch to end screen for the mode stored as GameType. Launch reads the mode
 * and calls NewGame, which clears the pause and end flags and starts NewGameHelper. That coroutine
 * resets the court, players, ball pool and UI, plays the mode's intro (VS screen, jump ball,
 * network handshake, countdown), then turns on the court and input. Court events subscribed in
 * OnEnable drive taunts, camera shakes, coin drops, ball removal and EndGame, whose helper waits
 * for play to settle, may go to overtime, saves stats, judges the win and shows the end screens.
 * Retry, Replay, Rematch and Quit lead back to NewGame, a scene reload or the title, and the
 * paused, endingGame and replaying flags are shared by all these coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Prime31;
using UnityEngine.SceneManagement;

/// <summary>
/// Reached through the singleton as GameManager.i. Every mode property below is derived from
/// gameType alone, so a new mode takes effect as soon as gameType is set before NewGame runs.
/// </summary>
public class GameManager : SingletonScript<GameManager> {
	public GameObject[] practicePrefabs;
	public GameObject onFirePrefab;
	public GameObject mobileDunkBar;
	public GameObject desktopDunkBar;
	/// <summary>
	/// A new VS screen is instantiated for each intro and each multiplayer end, and VSScreen.i is
	/// then used to reach it.
	/// </summary>
	public VSScreen vsScreenPrefab;

	/// <summary>
	/// When set, the match runs inside the title scene: QuitHelper reactivates the title object and
	/// hides this one, and Arcade retry or replay restart in place instead of reloading the scene.
	/// </summary>
	public GameObject titleManager;

	/// <summary>
	/// When true, Start loads the next opponent's court additively and launches the stored mode by
	/// itself.
	/// </summary>
	public bool autoLaunch;

	GameType gameType;
	public GameType GameType { get { return gameType; } }

	bool paused;
	public bool Paused { get { return paused; } }

	/// <summary>
	/// Coins collected during a non-Practice match. NewGame resets it, and CoinsForScore adds it
	/// after the base reward.
	/// </summary>
	public int coinsEarned;

	/// <summary>
	/// True while EndGameHelper runs, so EndGame ignores repeat calls. NewGame and the overtime
	/// branch clear it.
	/// </summary>
	bool endingGame;
	bool replaying;

	/// <summary>
	/// For Arcade, Launch overwrites this from the number of matches played. It picks the base
	/// reward in CoinsForScore.
	/// </summary>
	public GameDifficulty difficulty = GameDifficulty.Medium;
	public float arcadeGameLength = 150;

	/// <summary>
	/// Field-of-view values in degrees. Awake multiplies most of them by 1.125 on iPad (28 becomes
	/// 31.5), but aroundTheWorldFOV and firstPersonFOV stay as written.
	/// </summary>
	float mainFOV = 28; float mainAltFOV = 35; float aroundTheWorldFOV = 32;
	float playerShootingFOV = 18; float ballShootingFOV = 18; float firstPersonFOV = 46;
	float freeThrowsFOV = 45;

	/// <summary>
	/// Tutorial, Challenge, ArcadeOneOnOne and HorseMP are in neither this set nor MultiplayerGame.
	/// </summary>
	public bool SingleplayerGame { get { return gameType == GameType.Arcade || gameType == GameType.Hotspots || gameType == GameType.Practice; } }
	/// <summary>
	/// Decides whether the opponent's ball joins the pool, whether Pause shows the leave alert, and
	/// where EndGameHelper reads the win from.
	/// </summary>
	public bool MultiplayerGame { get { return gameType == GameType.HotspotsMP || gameType == GameType.AroundTheWorldMP || gameType == GameType.ShootoutMP; } }
	public bool ArcadeGame { get { return gameType == GameType.Arcade || gameType == GameType.ArcadeOneOnOne; } }
	public bool HotspotsGame { get { return gameType == GameType.Hotspots || gameType == GameType.HotspotsMP; } }
	public bool HorseGame { get { return gameType == GameType.HorseMP; } }
	public bool AroundTheWorldGame { get { return gameType == GameType.AroundTheWorldMP; } }
	public bool ShootoutGame { get { return gameType == GameType.ShootoutMP; } }
	public bool ChallengeGame { get { return gameType == GameType.Challenge; } }
	public bool TutorialGame { get { return gameType == GameType.Tutorial; } }
	public bool PracticeGame { get { return gameType == GameType.Practice; } }

	/// <summary>
	/// NewGameHelper raises this after the court, players and balls are reset and before the mode
	/// intro runs.
	/// </summary>
	public static event Action<GameType> newGameEvent;
	/// <summary>
	/// EndGameHelper raises this with the real end type, RetryButtonPressed raises it with Reset,
	/// and QuitHelper raises it with Quit.
	/// </summary>
	public static event Action<EndGameType> endGameEvent;
	public static event Action<bool> pauseEvent; // true for pause; false for resume

	/// <summary>
	/// Each subscription has a matching removal in OnDisable. Once QuitHelper deactivates this
	/// object, court events no longer reach it.
	/// </summary>
	void OnEnable () {
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;

		CourtManager.scoreEvent += scoreEvent;
		CourtManager.missEvent += missEvent;
		CourtManager.blockEvent += blockEvent;
		CourtManager.gameClockExpiredEvent += gameClockExpiredEvent;
		MissionManager.completedMissionEvent += completedMissionEvent;
	}

	void OnDisable () {
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;

		CourtManager.scoreEvent -= scoreEvent;
		CourtManager.missEvent -= missEvent;
		CourtManager.blockEvent -= blockEvent;
		CourtManager.gameClockExpiredEvent -= gameClockExpiredEvent;
		MissionManager.completedMissionEvent -= completedMissionEvent;
	}

	/// <summary>
	/// Widens most views by 12.5% on iPad before any game sets the camera default.
	/// </summary>
	void Awake () {
		if (DeviceManager.i.IsiPad()) {
			mainFOV *= 1.125f;
			mainAltFOV *= 1.125f;
			playerShootingFOV *= 1.125f;
			ballShootingFOV *= 1.125f;
			freeThrowsFOV *= 1.125f;
		}
	}

	/// <summary>
	/// Start is a coroutine so it can wait for the additive court load. Without autoLaunch it only
	/// yields once.
	/// </summary>
	IEnumerator Start () {
		if (autoLaunch) {
			// As the team-match screen does, a finished season (no next opponent) starts the next.
			if (TeamMatchManager.i.NextOpponent() == -1) TeamMatchManager.i.Reset();
			// The scene name comes from the opponent index, read again after a possible Reset, so
			// index 3 loads "Court-3".
			AsyncOperation sceneLoad = SceneManager.LoadSceneAsync("Court-" + TeamMatchManager.i.NextOpponent(), LoadSceneMode.Additive);
			while (!sceneLoad.isDone) { yield return null; }

			// The fader is hidden and the swipe played only when the overlay is below 0.99.
			if (Fader.i.BlackOverlay < 0.99f) {
				Fader.i.Hide();
				Swiper.i.SwipeFromBlack();
			}

			if (Boombox.Exists()) Boombox.i.gameObject.SetActive(false);
			// BackButton is touched only when one exists in the scene.
			if (FindObjectOfType(typeof(BackButton)) != null) BackButton.i.gameObject.SetActive(false);

			/* Launch game mode */
			Launch();
		}
		yield return null;
	}

	/// <summary>
	/// Reads the mode saved under the GameType key, or 0 if none is saved, so callers store it
	/// first. Analytics and music start here, while Rematch and Retry go straight to NewGame.
	/// </summary>
	public void Launch () {
		gameType = (GameType)PlayerPrefs.GetInt("GameType");

		/* Select arcade team preset */
		if (gameType == GameType.Arcade) {
			// Arcade difficulty follows the count of team matches already played.
			difficulty = TeamMatchManager.i.DifficultyForMatch(TeamMatchManager.i.GetMatchesPlayed());
		}

		/* Log analytics */
		Dictionary<string, string> analyticsInfo = new Dictionary<string, string>();
		analyticsInfo["GameType"] = "GameType" + gameType.ToString();
		// The match number is one-based: after 4 matches played it sends "TeamMatchNum5". Other
		// modes send "TeamMatchNum-1".
		analyticsInfo["TeamMatchNum"] = "TeamMatchNum" + (gameType == GameType.Arcade ? (TeamMatchManager.i.GetMatchesPlayed() + 1).ToString() : "-1");
		AnalyticsManager.TrackEvent("Game Start", analyticsInfo);

		/* Set up multiplayer matches */
		MultiplayerGameManager.i.multiplayerGame = MultiplayerGame;

		/* Start music only once */
		MusicManager.i.PlayMusic();

		NewGame(true, true);
	}

	/// <summary>
	/// Resets the flags and restores normal time before the helper starts, so it can be called from
	/// a paused, ending or replaying state.
	/// </summary>
	void NewGame (bool firstGame, bool fade = true) {
		paused = false;
		// A quit during the end sequence stops EndGameHelper before it clears this.
		endingGame = false;
		replaying = false;
		// PauseHelper was started by name, so only a by-name stop ends it. Without this stop, the
		// loop would see paused false and show the controls again during the intro.
		StopCoroutine("PauseHelper");
		Time.timeScale = 1;

		coinsEarned = 0;
		PauseScreen.i.Hide();

		// Caches an interstitial when nothing has been bought and this is not the first launch, or
		// when DeviceManager flags the device.
		if ((!PackManager.HasBoughtSomething() && !Utilityx.FirstLaunch()) || (DeviceManager.i.IsJailbroken() || DeviceManager.i.IsCracked())) AdManager.i.CacheInterstitial();

		StartCoroutine(NewGameHelper(firstGame, fade));
	}

	/// <summary>
	/// The order matters here. Players are rebuilt before Controller and DunkBarUI take MainPlayer.
	/// The ball pool is emptied, then rebuilt with one ball ID in single player, or ours plus the
	/// opponent's in multiplayer.
	/// </summary>
	IEnumerator NewGameHelper (bool firstGame, bool fade) {
		EndGameScreen.i.Hide();

		CourtManager.i.NewGame();
		PlayerManager.i.NewGame();
		Controller.i.MainPlayer = PlayerManager.i.MainPlayer;
		DunkBarUI.i.Player = PlayerManager.i.MainPlayer;

		BallManager.i.ClearPool();
		if (!MultiplayerGameManager.i.multiplayerGame) { // Singleplayer
			List<int> ballPoolList = new List<int>();
			ballPoolList.Add(CharacterManager.i.SelectedBallID);
			BallManager.i.BuildPool(ballPoolList);
		} else { // Multiplayer
			List<int> ballPoolList = new List<int>();
			ballPoolList.Add(CharacterManager.i.SelectedBallID);
			ballPoolList.Add(MultiplayerGameManager.i.opponentSelectedBall);
			BallManager.i.BuildPool(ballPoolList);
		}

		BallManager.i.DespawnBalls();
		UIManager.i.NewGame(firstGame);

		if (FindObjectOfType(typeof(DunkRunway)) != null) DunkRunway.i.Hide();
		if (newGameEvent != null) newGameEvent(gameType);

		/* Modes that don't show ball racks will have game-start animations here */
		if (HotspotsGame) { HotspotsGameManager.i.NewGame(gameType); }
		if (AroundTheWorldGame) { AroundTheWorldGameManager.i.NewGame(gameType); }
		if (HorseGame) { HORSEGameManager.i.NewGame(gameType); }
		if (ShootoutGame) { ShootoutGameManager.i.NewGame(gameType); }
		if (TutorialGame) { TutorialManager.i.RunTutorial(); }
		if (ChallengeGame) { DailyChallengeManager.i.NewGame(); }

		// Arcade is the only mode whose racks stay hidden.
		if (!ArcadeGame) { BallRacks.i.Show(gameType); }

		if (HotspotsGame || AroundTheWorldGame || ShootoutGame)
			GameCamera.i.defaultFOV = aroundTheWorldFOV;
		else
			GameCamera.i.defaultFOV = mainFOV;
		yield return null;

		/* Cameras start zoomed-in for certain game types */
		if (gameType == GameType.Arcade || gameType == GameType.HotspotsMP || gameType == GameType.AroundTheWorldMP || gameType == GameType.ShootoutMP) {
			Transform endTransform = PostGameScreen.i.startGameViewTransform;

			// VS Screen
			PlayerManager.i.HidePlayers();
			StartGameUI.i.Show();
			GameCamera.i.SetState(GameCamera.State.Idle, true);
			GameCamera.i.SetFOV(42);
			GameCamera.i.transform.position = endTransform.position;
			GameCamera.i.transform.rotation = endTransform.rotation;

			// The start banner shows for 3.2 s before the players reappear. The helper then waits
			// for VSScreen.Show to finish.
			yield return new WaitForSeconds(3.2f);
			StartGameUI.i.Hide();
			PlayerManager.i.ShowPlayers();

			Instantiate(vsScreenPrefab);
			yield return VSScreen.i.Show(gameType, firstGame);

		} else if (gameType != GameType.Tutorial) {
			GameCamera.i.NewGame(firstGame);
		}
		// Both camera paths end here once any new-game pan has finished.
		while (GameCamera.i.panningForNewGame) { yield return null; }

		/* Ready, Match */
		if (gameType == GameType.Practice) {
			// The rack fill is started but not awaited, so it runs alongside the half-second wait
			// below.
			StartCoroutine(FillRackHelper());
		}

		yield return new WaitForSeconds(0.5f);
		if (gameType == GameType.Arcade) {
			yield return StartCoroutine(JumpBallHelper());

		} else if (HotspotsGame) {
			if (gameType == GameType.Hotspots) {
				yield return HotspotsGameManager.i.RunTutorial();
			}
			if (gameType == GameType.HotspotsMP) {
				// Each network mode waits for both player agents to unlock, requests the match,
				// then polls MatchReady every frame. Hotspots and Around the World wait with no
				// time limit.
				while (PlayerManager.i.Players[0].PlayerAgent.Locked || PlayerManager.i.Players[1].PlayerAgent.Locked) { yield return null; }
				MultiplayerManager.i.BeginMatch();

				while (!MultiplayerManager.i.MatchReady()) { yield return null; }
			}
			// The countdown is started here only by the server or in a non-multiplayer game.
			if (!MultiplayerGameManager.i.multiplayerGame || MultiplayerManager.i.isServer) CountdownUI.i.Countdown();

		} else if (AroundTheWorldGame) {
			if (gameType == GameType.AroundTheWorldMP) {
				while (PlayerManager.i.Players[0].PlayerAgent.Locked || PlayerManager.i.Players[1].PlayerAgent.Locked) { yield return null; }
				MultiplayerManager.i.BeginMatch();

				while (!MultiplayerManager.i.MatchReady()) { yield return null; }
			}
			if (!MultiplayerGameManager.i.multiplayerGame || MultiplayerManager.i.isServer) CountdownUI.i.Countdown();

		} else if (gameType == GameType.ShootoutMP) {
			while (PlayerManager.i.Players[0].PlayerAgent.Locked || PlayerManager.i.Players[1].PlayerAgent.Locked) { yield return null; }
			MultiplayerManager.i.BeginMatch();

			// Shootout gives up after more than 8 s of scaled time without MatchReady, leaves and
			// quits. The helper stops there, so GameOn is never set.
			float timer = 0;
			while (!MultiplayerManager.i.MatchReady()) {
				timer += Time.deltaTime;
				if (timer > 8f) { // Timeout
					MultiplayerManager.i.LeaveMatch();
					Quit();
					yield break;
				}
				yield return null;
			}
			CountdownUI.i.Countdown();
		}

		while (CountdownUI.countingDown) yield return null;

		/* Enable game events */
		CourtManager.i.GameOn = true;
		CourtManager.i.GameClockActive = true;
		Controller.i.AcceptsInput = true;
		// Every mode except Tutorial, AroundTheWorldMP and HotspotsMP shows the full controls.
		// Those two multiplayer modes show only the header, and Tutorial shows neither.
		if ( gameType != GameType.Tutorial && gameType != GameType.AroundTheWorldMP && gameType != GameType.HotspotsMP)
			UIManager.i.ShowControls();
		else if (MultiplayerGame)
			UIManager.i.ShowHeader();

		if ( ArcadeGame ) {
			// Focus camera on player
			GameCamera.i.FollowingPlayer = PlayerManager.i.MainPlayer;
			GameCamera.i.SetState(GameCamera.State.FollowingPlayer, false);
		}
	}
	
	/// <summary>
	/// Needs at least four players: players 1 and 3 jump, and the ball goes to player 0 or 2.
	/// Steps: name shown, 0.2 s, toss, 0.3 s, jumps, 0.4 s, ball flies to the receiver, 0.5 s, then
	/// everyone moves freely and bots start thinking.
	/// </summary>
	IEnumerator JumpBallHelper () {
		Player leftPlayer = PlayerManager.i.Players[1];
		Player rightPlayer = PlayerManager.i.Players[3];

		// The integer Range excludes its upper bound, so each side gets the ball half the time.
		Player playerToGetball = UnityEngine.Random.Range(0, 2) == 0 ? PlayerManager.i.Players[0] : PlayerManager.i.Players[2];

		FloatingPlayerName.i.Show(PlayerManager.i.MainPlayer, 1.6f);
		yield return new WaitForSeconds(0.2f);

		BallManager.i.MainBall.ThrowUpInArcadeGame();
		yield return new WaitForSeconds(0.3f);

		
		// Each jumper moves along x in the direction given by its CourtSide value.
		leftPlayer.JumpBall(Vector3.right * 1 * leftPlayer.CourtSide);
		rightPlayer.JumpBall(Vector3.right * 1 * rightPlayer.CourtSide);
		yield return new WaitForSeconds(0.4f);

		BallManager.i.MainBall.FlyTowardsPlayer(playerToGetball);
		yield return new WaitForSeconds(0.5f);

		foreach (Player p in PlayerManager.i.Players) {
			Bot bot = p.gameObject.GetComponent<Bot>();
			p.SetControlState(PlayerAgent.MovementType.Free);
			if (bot) { bot.StartThinking(); }
		}
		// The receiver's team becomes the active team.
		CourtManager.i.SetActiveTeam(playerToGetball.TeamNum);
	}

	/// <summary>
	/// Waits at least 0.2 s and for any camera pan, then fills the racks with the argument -1.
	/// </summary>
	IEnumerator FillRackHelper () {
		yield return new WaitForSeconds(0.2f);
		while (GameCamera.i.panningForNewGame) { yield return null; }
		BallRacks.i.FillRacks(-1);
	}

	/// <summary>
	/// Handles every court score. In Arcade the other team gets the ball, and the last argument is
	/// true for dunks and three-pointers. In the score modes the player can be null, so that branch
	/// checks it.
	/// </summary>
	void scoreEvent ( Player player, Ball ball, int points, ShotType shotType ) {
		if (ArcadeGame || PracticeGame || TutorialGame) {
			if (ArcadeGame) {
				/* Give ball to the other team after score delay */
				CourtManager.i.TauntAndGiveTeamBall(player, player.TeamNum == 0 ? 1 : 0, false, shotType == ShotType.Dunk || points == 3);
			}

			/* Players taunt after 3-point shots and dunks */
			if (shotType == ShotType.Jump && points == 3) {
				// Three-point jump shots lead to a taunt after a random 0.8 to 1.3 s. Dunks wait
				// for the landing instead.
				StartCoroutine(TauntAfterSecondsHelper(player, UnityEngine.Random.Range(0.8f, 1.3f)));
			} else if (shotType == ShotType.Dunk) {
				StartCoroutine(TauntAfterDunkHelper(player));
			}
		} else if (HotspotsGame || AroundTheWorldGame || ShootoutGame) {
			if (shotType == ShotType.Dunk && player != null) {
				StartCoroutine(TauntAfterDunkHelper(player));
			}
		}

		// Camera and coin effects need a ball, so a score without one only gets the taunt and mode
		// handling above.
		if (ball != null) {
			/* Game camera effects */
			if (ArcadeGame || PracticeGame || TutorialGame)
				GameCamera.i.Shake(0.15f);
			else if (HotspotsGame || AroundTheWorldGame || ShootoutGame) {
				// shootoutBall is read only when the shot is not a dunk.
				ShootoutBall shootoutBall = ball.shootoutBall;
				// Score modes shake by 0.1 only for a dunk, or for a shot whose ball hit at least
				// one hotspot.
				float shakeAmount = 0f;
				if(shotType == ShotType.Dunk) shakeAmount = 0.1f;
				else if(shootoutBall.HotspotsHit() > 0) shakeAmount = 0.1f;

				if (shakeAmount > 0f) GameCamera.i.Shake(shakeAmount);
			}

			/* Shake court effect on dunk */
			if (shotType == ShotType.Dunk) {
				// Dunks get this stronger shake as well as the one above.
				GameCamera.i.Shake(1.5f);
			}

			/* Spawn random coins in free-play modes */
			if (PracticeGame || (gameType == GameType.Hotspots && points != 0) ) {


				if (player != null) {
					// Jump-high hotspot bonus
					if (player.transform.position.x < 0.0f && UnityEngine.Random.Range(0, 4) == 0) {
						int bonusCoinCount = 10;
						for(int a = 0; a < bonusCoinCount; ++a) {
							CourtManager.i.SpawnCoin();
						}
						CourtManager.i.giveCoinsCrumb.Play();
					}
				}

				// A non-dunk two-pointer gives one coin one time in ten. A three-pointer gives
				// five coins one time in five, and a dunk of any value always gives five.
				if (points == 2 && shotType != ShotType.Dunk && UnityEngine.Random.Range(0, 10) == 0) {
					CourtManager.i.SpawnCoin();
					CourtManager.i.giveCoinsCrumb.Play();
				} else if ((points == 3 && UnityEngine.Random.Range(0, 5) == 0) || shotType == ShotType.Dunk) {
					int coinCount = 5;
					for(int a = 0; a < coinCount; ++a) {
						CourtManager.i.SpawnCoin();
					}
					CourtManager.i.giveCoinsCrumb.Play();
				}
			}
		}

		/* Despawn the ball */
		if (ball && (HotspotsGame || gameType == GameType.Tutorial || gameType == GameType.Practice || AroundTheWorldGame || ShootoutGame))
			ball.Die(1.9f);
	}

	/// <summary>
	/// In multiplayer this stops at once unless ManageNetworkPlayer is true for the player. After
	/// the delay, a player holding a ball does not taunt.
	/// </summary>
	IEnumerator TauntAfterSecondsHelper ( Player player, float length ) {
		if (MultiplayerGame && !player.ManageNetworkPlayer()) yield break;

		yield return new WaitForSeconds(length);
		if (player.HoldingBall == null) player.Taunt(-1, true);
	}

	/// <summary>
	/// Waits 0.5 s, then for the one-shot animation, the landing and the dunk to end, then 0.4 s
	/// more, so the taunt starts once the player is down.
	/// </summary>
	IEnumerator TauntAfterDunkHelper( Player player ) {
		if (MultiplayerGame && !player.ManageNetworkPlayer()) yield break;

		yield return new WaitForSeconds(0.5f);

		while (player.playerAnimator.PlayingOneShotAnimation()) yield return null;  // Wait for dunk animation
		while (player.IsLanding() || player.IsDunking()) yield return null; // Wait for player to land on after dunk

		yield return new WaitForSeconds(0.4f);

		/* If they got the ball, don't taunt! */
		if (player.HoldingBall == null) player.Taunt(-1, true);
	}

	/// <summary>
	/// Despawns a missed ball in every mode except Arcade.
	/// </summary>
	void missEvent ( Player player, Ball ball, int points, ShotType shotType ) {
		/* Despawn the ball */
		if (ball && (HotspotsGame || gameType == GameType.Tutorial || gameType == GameType.Practice || AroundTheWorldGame || ShootoutGame))
			ball.Die(1.6f);
	}
	
	/// <summary>
	/// Despawns a blocked ball in every mode except Arcade, sooner than after a miss.
	/// </summary>
	void blockEvent( Player player, Ball ball ) {
		/* Despawn the ball */
		if (HotspotsGame || gameType == GameType.Tutorial || gameType == GameType.Practice || AroundTheWorldGame || ShootoutGame)
			ball.Die(1.2f);
	}

	void completedMissionEvent(Mission mission, bool finishedLevel) { }

	/// <summary>
	/// Clock expiry ends only Arcade games from here. Other modes ignore this event.
	/// </summary>
	void gameClockExpiredEvent () {
		if (ArcadeGame)
			EndGame(EndGameType.GameClockExpired, null);
	}

	/// <summary>
	/// Overtime: stops the game clock and compares the scores once a second. When they first
	/// differ, EndGame runs, and its endingGame guard drops the later calls made while the end
	/// sequence runs.
	/// </summary>
	IEnumerator WaitForNextScoreHelper () {
		CourtManager.i.GameClockActive = false;

		while (true) {
			if (CourtManager.i.OurScore() != CourtManager.i.OpponentScore()) EndGame(EndGameType.GameClockExpired, null); ;
			yield return new WaitForSeconds(1);
		}
	}

	[ContextMenu("End Game (Clock Expired)")]
	void EndGameClockExpired() {
		EndGame(EndGameType.GameClockExpired, null);
	}

	/// <summary>
	/// Toggles a teammate bot. With none, one is added on team 0 at the free-throw spot and linked
	/// both ways with the main player. Otherwise the existing teammate drops any ball it holds and
	/// is destroyed.
	/// </summary>
	void AddPracticeBot () {
		// Checks for NOT other human players
		if (PlayerManager.i.MainPlayer.Teammate == null) {
			Player teammate = PlayerManager.i.AddBot(Court.current.Location("Free Throw Transform").position, 0, -1 ).Player;
			teammate.name += " (Teammate)";

			teammate.Teammate = PlayerManager.i.MainPlayer;
			PlayerManager.i.MainPlayer.Teammate = teammate;

			Bot bot = teammate.gameObject.GetComponent<Bot>();

			bot.StartThinking();
		} else {
			// Release the ball before removing the bot
			if (PlayerManager.i.MainPlayer.Teammate.HoldingBall != null) PlayerManager.i.MainPlayer.Teammate.HoldingBall.Free();

			Destroy(PlayerManager.i.MainPlayer.Teammate.gameObject);
			PlayerManager.i.MainPlayer.Teammate = null;
		}
	}

	/// <summary>
	/// Toggles an opponent: with no team-1 players a bot is added on team 1, otherwise the first
	/// team-1 player is destroyed.
	/// </summary>
	void AddPracticeBotEnemy () {
		// Checks for NOT other human players
		List<Player> enemyPlayers = PlayerManager.i.PlayersForTeamNum(1);
		if (enemyPlayers.Count == 0) {
			Bot enemyBot = PlayerManager.i.AddBot(Court.current.Location("Free Throw Transform").position, 1, -1);
			enemyBot.name += " (Bot)";

			enemyBot.StartThinking();
		} else {
			Player enemyPlayer = enemyPlayers[0];
			Destroy(enemyPlayer.gameObject);
		}
	}

	/// <summary>
	/// Escape toggles pause outside multiplayer, since Pause also resumes. Holding Y calls Taunt on
	/// every frame the key is down.
	/// </summary>
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
			if (!MultiplayerGameManager.i.multiplayerGame)
				Pause();
		if (Input.GetKey(KeyCode.Y))
			PlayerManager.i.MainPlayer.Taunt(-1, true);
	}

	/// <summary>
	/// Does nothing while no game is on or an end is already running, so any caller can request an
	/// end. winner may be null.
	/// </summary>
	public void EndGame (EndGameType endType, Player winner) {
		if (!CourtManager.i.GameOn || endingGame) return;
		StartCoroutine(EndGameHelper(endType, winner));
	}

	IEnumerator EndGameHelper (EndGameType endType, Player winner) {
		endingGame = true;

		/* Wait for other events to end */
		foreach (Player p in PlayerManager.i.Players) while (p != null && p.IsDunking()) yield return null; // Dunking
		foreach (Ball b in BallManager.i.Balls) while (b != null && b.gameObject.activeSelf == true && b.IsShooting()) yield return null; // Active shots

		/* Go to OT if tied */
		if (gameType == GameType.Arcade && endType == EndGameType.GameClockExpired && CourtManager.i.OurScore() == CourtManager.i.OpponentScore()) {
			StartCoroutine(WaitForNextScoreHelper());
			endingGame = false;
			yield break;
		}

		Debug.Log("Game Over " + endType);

		/* Log player stats */
		PlayerPrefsx.SetInt("2pt Shots Made", PlayerPrefsx.GetInt("2pt Shots Made", 0) + PlayerManager.i.MainPlayer.ShotsMade);
		PlayerPrefsx.SetInt("2pt Shots Attempted", PlayerPrefsx.GetInt("2pt Shots Attempted", 0) + PlayerManager.i.MainPlayer.ShotsAttempted);
		PlayerPrefsx.SetInt("3pt Shots Made", PlayerPrefsx.GetInt("3pt Shots Made", 0) + PlayerManager.i.MainPlayer.ShotsMade3Pt);
		PlayerPrefsx.SetInt("3pt Shots Attempted", PlayerPrefsx.GetInt("3pt Shots Attempted", 0) + PlayerManager.i.MainPlayer.ShotsAttempted3Pt);
		PlayerPrefsx.SetInt("Blocks", PlayerPrefsx.GetInt("Blocks", 0) + PlayerManager.i.MainPlayer.Blocks);
		PlayerPrefsx.SetInt("Steals", PlayerPrefsx.GetInt("Steals", 0) + PlayerManager.i.MainPlayer.Steals);

		/* Game clean-up */
		if (endGameEvent != null) endGameEvent(endType);
		CourtManager.i.EndGame();
		Controller.i.AcceptsInput = false;

		if (HotspotsGame) HotspotsGameManager.i.EndGame(endType);
		if (ShootoutGame) ShootoutGameManager.i.EndGame(endType);
		foreach (Player p in PlayerManager.i.Players) p.Stop();

		/* Wait for game to settle */
		yield return new WaitForSeconds(2f);

		/* End multiplayer games */
		if (MultiplayerManager.i.MatchActive) {
			MultiplayerManager.i.EndMatch(endType, winner);
		}

		BallRacks.i.ClearAll();
		BallManager.i.DespawnBalls();
		GameCamera.i.EndGame();
		UIManager.i.HideAll();

		// The win rule depends on the mode. Multiplayer takes the network result, Arcade needs a
		// higher score (a clock-expiry tie never gets here), and other modes count a new local
		// high on the HOTSPOTS_SCORE board as a win.
		bool didWin = false;
		if (MultiplayerGame) {
			didWin = MultiplayerManager.i.winType == WinType.Win;
		} else if (ArcadeGame) {
			didWin = CourtManager.i.OurScore() > CourtManager.i.OpponentScore();

			/* Log team match */
			TeamMatchManager.i.LogMatch(didWin);

		} else {
			string leaderboardName = "HOTSPOTS_SCORE";
			didWin = LocalHighScoreManager.i.ScoreIsHighScore(CourtManager.i.OurScore(), leaderboardName);
		}

		Dictionary<string, string> analyticsInfo = new Dictionary<string, string>();
		analyticsInfo["GameType"] = "GameType" + gameType.ToString();
		analyticsInfo["TeamMatchNum"] = "TeamMatchNum" + (gameType == GameType.Arcade ? (TeamMatchManager.i.GetMatchesPlayed() + 1).ToString() : "-1");
		analyticsInfo["TeamMatchWon"] = didWin.ToString();
		AnalyticsManager.TrackEvent("Game End", analyticsInfo);

		if (didWin) {
			// A winner idles, hears a cheer and gets the claps from ClapHelper.
			PlayerManager.i.MainPlayer.playerAnimator.SetIdle(300);

			AudioManager.i.PlayClipAtPosition(PlayerManager.i.cheerClip, transform.position, 1, UnityEngine.Random.Range(0.9f, 1.0f));
			StartCoroutine(ClapHelper());
		}
		yield return new WaitForSeconds(1.5f);
		// Missions and stats are saved only after the UI end sequence has finished.
		yield return UIManager.i.EndGame();

		/* Log player stats to missions */
		MissionManager.i.Save();
		StatsManager.i.Save();

		/* Show top end game screens */
		CoinUI.i.Show();
		PushRewardManager.i.CancelLocalNotifications();
		PushRewardManager.i.ScheduleLocalNotifications("GIVE_REWARD");

		// Multiplayer winners see the reward screen until it closes. All multiplayer players then
		// get a black swipe and a fresh VS end screen before the end-game screen.
		if (MultiplayerGame) {
			/* Give a coin reward to all winners */
			if(MultiplayerManager.i.winType == WinType.Win) {
				RewardScreen.i.Show();

				yield return new WaitForSeconds(0.1f);
				while (RewardScreen.i.Visible) { yield return null; }
			}

			yield return Swiper.i.SwipeToBlack();
			Fader.i.Show();
			
			Instantiate(vsScreenPrefab);
			VSScreen.i.ShowEndGame( );
		}
		EndGameScreen.i.Show(gameType, endType, CourtManager.i.LeftScore, CourtManager.i.RightScore, CourtManager.i.OurScore(), CourtManager.i.OpponentScore());
		// Cleared only after the end screen is shown, so EndGame stays blocked for the whole
		// sequence.
		endingGame = false;
	}

	/// <summary>
	/// After 1.92 s, plays four randomly chosen clap clips 0.4 s apart.
	/// </summary>
	IEnumerator ClapHelper () {
		yield return new WaitForSeconds(1.92f);
		for (int i = 0; i < 4; i++) {
			AudioManager.i.PlayClipAtPosition(PlayerManager.i.clapClips[UnityEngine.Random.Range(0, PlayerManager.i.clapClips.Length)], transform.position, 1, UnityEngine.Random.Range(0.9f, 1.0f));
			yield return new WaitForSeconds(0.4f);
		}
	}

	/// <summary>
	/// Restarts the current mode without Launch, so gameType, the start analytics and the music are
	/// not set again.
	/// </summary>
	public void Rematch () {
		NewGame(false, true);
	}

	/// <summary>
	/// Pausing needs a non-multiplayer game in progress with the pause button visible. It is
	/// refused while a completed mission's screen is open.
	/// </summary>
	public bool CanPause () {
		if ( MultiplayerGame ) return false;
		if (!CourtManager.i.GameOn) return false;
		if (!PauseButton.i.Visible) return false;
		if (MissionManager.i.CompletedMission && MissionsScreen.i.Visible)
			return false;
		
		return true;
	}

	/// <summary>
	/// Acts as a toggle. Multiplayer shows the leave alert instead. Otherwise a call while paused
	/// clears the flag, which ends the PauseHelper loop.
	/// </summary>
	public void Pause () {
		if ( MultiplayerGame ) {
			EtceteraAndroid.showAlert("Leave Match", "Are you sure you want to leave this match?", "Leave", "Cancel");
		} else {
			if (paused) paused = false;
			else if (!paused && CanPause()) {
				StartCoroutine("PauseHelper");
			}
		}
	}

	/// <summary>
	/// Drops time to 0.001 and waits frame by frame, which keeps running at that scale. When paused
	/// clears, the scale from before the pause is restored, e.g. 1 from normal play.
	/// </summary>
	IEnumerator PauseHelper () {
		float startTimeScale = Time.timeScale;
		paused = true;
		Time.timeScale = 0.001f;
		// The pause screen and event come one frame after time slows.
		yield return null;
		PauseScreen.i.Show();
		UIManager.i.HideAll();
		if (pauseEvent != null) pauseEvent(true);

		while (paused) {
			yield return null;
		}
		Time.timeScale = startTimeScale;

		PauseScreen.i.Hide();

		if (pauseEvent != null) pauseEvent(false);

		UIManager.i.ShowControls();

	}

	/// <summary>
	/// Calls Pause only while paused, which resumes the game.
	/// </summary>
	void ResumeButtonPressed () {
		UIManager.i.PlaySound(UISound.MainButton);
		if (paused) Pause();
	}

	void StatsButtonPressed () {
		UIManager.i.PlaySound(UISound.MainButton);
		StatsScreen.i.Show();
	}

	/// <summary>
	/// Outside the title-launched Arcade case, listeners get a Reset end and the match restarts
	/// without a fade.
	/// </summary>
	void RetryButtonPressed () {
		UIManager.i.PlaySound(UISound.MainButton);
		// Started by the title, the match starts again in place, as the other modes do; a game scene of its own reloads.
		if (gameType == GameType.Arcade && !titleManager) {
			PauseScreen.i.Hide();
			BallManager.i.DespawnBalls();
			Application.LoadLevel(Application.loadedLevelName);
		} else {
			if (endGameEvent != null) endGameEvent(EndGameType.Reset);
			NewGame(false, false);
		}
	}

	void ReplayButtonPressed () {
		UIManager.i.PlaySound(UISound.MainButton);
		// A second tap while the end screen swipes away is ignored; the next game clears the flag.
		if (replaying) return;
		replaying = true;
		StartCoroutine("ReplayHelper");
	}

	/// <summary>
	/// Starts the same sequence as the button without checking or setting replaying.
	/// </summary>
	public void Replay () {
		StartCoroutine("ReplayHelper");
	}

	/// <summary>
	/// Single player: black swipe, end screen hidden, an interstitial when nothing was bought or
	/// the device is flagged, then at least 0.7 s plus any ad time before swiping back. The restart
	/// follows the mode.
	/// </summary>
	IEnumerator ReplayHelper () {

		Dictionary<string, string> analyticsInfo = new Dictionary<string, string>();
		analyticsInfo["GameType"] = "GameType" + gameType.ToString();
		AnalyticsManager.TrackEvent("Replay Game", analyticsInfo);

		if (!MultiplayerGame) {
			yield return Swiper.i.SwipeToBlack();
			Fader.i.Show();
			EndGameScreen.i.Hide();
			if (!PackManager.HasBoughtSomething() || (DeviceManager.i.IsJailbroken() || DeviceManager.i.IsCracked())) AdManager.i.ShowInterstitial("Replay Game");
			yield return new WaitForSeconds(0.7f);
			while (AdManager.i.ShowingInterstitial() || AdManager.i.ShowingVideo()) yield return null;

			Fader.i.Hide();
			Swiper.i.SwipeFromBlack();
		}
		if (MultiplayerGame) {
			// Multiplayer hands the rematch to the network manager.
			MultiplayerManager.i.Rematch();
		} else if (gameType == GameType.Arcade) {
			// Started by the title, the next match starts in place, as the title's Play starts it.
			if (titleManager) Launch();
			else Application.LoadLevel(Application.loadedLevelName);
		} else {
			NewGame(false, true);
		}
	}

	/// <summary>
	/// Spins, fades and scales the pause screen's Retry image, then removes those effects and
	/// restores the image. The timer divides by timeScale to count real seconds while paused: at 60
	/// fps, 0.0000167 / 0.001 adds about 0.0167, so 0.65 s takes about 39 frames.
	/// </summary>
	IEnumerator ResetButtonAnimationHelper () {
		UIButton retryButton = PauseScreen.i.transform.Find("Buttons/Retry").GetComponent<UIButton>();
		Transform imageTransform = retryButton.transform.Find("Image");

		yield return null;
		retryButton.Show();

		Spinner newSpinner = imageTransform.gameObject.AddComponent<Spinner>();
		newSpinner.spinAxis = Vector3.forward;
		newSpinner.speed = 600f;

		FadeOut fadeOut = FadeOut.FadeOutTransform(imageTransform, 0.6f);
		BerpOut berp = BerpOut.BerpOutTransform(imageTransform, 1f, 2f);
		
		float timer = 0;
		float spinDuration = 0.65f;
		// Stops early if the game is unpaused.
		while (timer < spinDuration && paused) {
			timer += Time.deltaTime / Time.timeScale;
			yield return null;
		}
		Destroy(newSpinner);
		Destroy(fadeOut);
		Destroy(berp);

		// One frame after the effect components are destroyed, the image is put back to its
		// resting look and the button is hidden.
		yield return null;
		imageTransform.GetComponent<Renderer>().enabled = true;
		imageTransform.GetComponent<Renderer>().material.color = Color.white;
		imageTransform.localRotation = Quaternion.Euler(0, 180, 180);
		imageTransform.localScale = Vector3.one * 0.15f;
		retryButton.Hide();
	}

	void QuitButtonPressed () {
		UIManager.i.PlaySound(UISound.MainButton);

		/* If quitting the tutorial, track the organic tutorial status  */
		if (gameType == GameType.Tutorial) PlayerPrefs.SetInt("FinishedTutorial", 1);

		Dictionary<string, string> analyticsInfo = new Dictionary<string, string>();
		analyticsInfo["GameType"] = "GameType" + gameType.ToString();
		AnalyticsManager.TrackEvent("Game Quit", analyticsInfo);

		// Does the same pause reset as NewGame, so a live pause loop cannot restore time or the
		// controls after quitting.
		paused = false;
		StopCoroutine("PauseHelper");
		Time.timeScale = 1;
		PauseScreen.i.Hide();
		MultiplayerManager.i.connected = false;
		EndGameScreen.i.Hide();
		Scoreboard.i.Hide();
		BallManager.i.DespawnBalls();
		// The clock stops with the game, so a quit in the last second ends no game under the swipe.
		CourtManager.i.GameOn = false;

		if (MultiplayerGame) {
			Debug.Log("quit pressed");
			MultiplayerManager.i.LeaveMatch();
		}

		StartCoroutine(QuitHelper());
	}

	/// <summary>
	/// Skips the button's cleanup. In this class it is called by the shootout timeout and the leave
	/// alert.
	/// </summary>
	public void Quit () {
		StartCoroutine(QuitHelper());
	}

	/// <summary>
	/// With a title object, the game returns within the same scene: the title is reactivated and
	/// launched (told whether this was the tutorial), and this object is deactivated, which drops
	/// its event subscriptions. Otherwise the Hangar scene is loaded.
	/// </summary>
	IEnumerator QuitHelper () {
		if (endGameEvent != null) endGameEvent(EndGameType.Quit);
		StatsManager.i.Save();
		if (titleManager) {
			yield return Swiper.i.SwipeToBlack();
			Fader.i.Show();
			titleManager.SetActive(true);
			titleManager.GetComponent<TitleManager>().Launch(TutorialGame);
			gameObject.SetActive(false);
		} else {
			yield return Swiper.i.SwipeToBlack();
			Fader.i.Show();
			Application.LoadLevel("Hangar");
		}
	}

	/// <summary>
	/// In arcade games the base reward is 100, 200 or 300 by difficulty, halved on a loss; a win
	/// is a higher score, as the end of the game judges it. Other modes get half the score, truncated, so
	/// 25 gives 12. DoubleCoins doubles only the base, and coinsEarned is added after that. Hard,
	/// lost, double coins, 40 earned: 150 * 2 + 40 = 340.
	/// </summary>
	public int CoinsForScore (int score) {
		int baseCoins = 0;

		if (ArcadeGame) {
			// A tie counts as a loss here.
			bool didWin = CourtManager.i.OurScore() > CourtManager.i.OpponentScore();

			// Any other difficulty value leaves the base at 0.
			if (difficulty == GameDifficulty.Easy) {
				baseCoins = 100;
			} else if (difficulty == GameDifficulty.Medium) {
				baseCoins = 200;
			} else if (difficulty == GameDifficulty.Hard) {
				baseCoins = 300;
			}

			if (!didWin) baseCoins /= 2;
		} else { // Practice || Tutorial || Hotspots
			baseCoins = (int)(score * 0.5f);
		}

		if (CurrencyManager.i.DoubleCoins) baseCoins *= 2;
		return baseCoins + coinsEarned;
	}
	
	/// <summary>
	/// Practice pays out immediately. Other modes collect into coinsEarned, which CoinsForScore
	/// adds.
	/// </summary>
	public void GiveCoins(int amount) {
		if (gameType == GameType.Practice) {
			CurrencyManager.i.Give(amount);
		} else {
			coinsEarned += amount;
		}
	}

	/// <summary>
	/// The player's level is clamped to 0 to 20 and scaled to 0 to 1 for the curve. Hotspots swaps
	/// the fixed 0.2 factor for score * 0.00125, so 160 points equals the default.
	/// </summary>
	public float LevelForScore (int score) {
		float difficultyFactor = 0.2f;
		float playerLevel = LevelingScreen.i.CurrentLevel;
		if (HotspotsGame) {
			difficultyFactor = (score * 0.5f) * 0.0025f;
		}
		return CharacterManager.i.levelingDifficultyCurve.Evaluate(Mathf.Clamp01(playerLevel / 20)) * difficultyFactor;
	}

	/// <summary>
	/// Tutorial is fixed at 0.25. Otherwise the factor doubles from 0.15 to 0.30 at 11 points in
	/// Hotspots, or at 3 in other modes, so a Hotspots score of 10 still gets 0.15.
	/// </summary>
	public float DunkPowerForScore (Player p, int score) {
		if (gameType == GameType.Tutorial) {
			return 0.25f;
		} else if (gameType == GameType.Hotspots) {
			float difficultyFactor = score <= 10 ? 0.15f : 0.30f;
			return difficultyFactor * CharacterManager.i.dunkPowerIncreaseCurve.Evaluate(p.dunkAbility);
		} else {
			float difficultyFactor = score < 3 ? 0.15f : 0.30f;
			return difficultyFactor * CharacterManager.i.dunkPowerIncreaseCurve.Evaluate(p.dunkAbility);
		}
	}

	/// <summary>
	/// Only "Leave" acts, leaving the match and quitting. Any other button does nothing.
	/// </summary>
	public void AlertButtonClicked (string buttonName) {
		if (buttonName == "Leave") {
			MultiplayerManager.i.LeaveMatch();
			Quit();
		}
	}

	/// <summary>
	/// Subscribed handler for the leave alert shown by Pause. It does the same as
	/// AlertButtonClicked.
	/// </summary>
	void alertButtonClickedEvent ( string buttonName ) {
		if (buttonName == "Leave") {
			MultiplayerManager.i.LeaveMatch();
			Quit();
		}
	}

	/// <summary>
	/// ArcadeGame here includes ArcadeOneOnOne. Practice, Tutorial, Challenge and HORSE return
	/// false.
	/// </summary>
	public bool ModeUsesScore () {
		return this.HotspotsGame || this.ArcadeGame || this.AroundTheWorldGame || this.ShootoutGame;
	}

	public bool ModeUsesDunkBar () {
		return true;
	}

	public bool ModeUsesSteal () {
		return this.ArcadeGame;
	}

	public bool ModeUsesTauntOnly () {
		return this.HotspotsGame || this.AroundTheWorldGame || this.ShootoutGame || this.PracticeGame;
	}

	/// <summary>
	/// Unlike ModeUsesScore, only plain Arcade counts here, not ArcadeOneOnOne.
	/// </summary>
	public bool ModeUsesClock () {
		return this.gameType == GameType.Arcade || this.HotspotsGame || this.AroundTheWorldGame || this.ShootoutGame;
	}

	public bool ModeUsesShotClock () {
		return GameManager.i.GameType == GameType.Arcade;
	}

	/* Multiplayer begins the match here */
	public void MultiplayerGameStart ( GameType gt ) {
		Debug.Log("GM Multiplayer game start");
		gameType = gt;
		NewGame(false, true);
	}

	/// <summary>
	/// Going to the background pauses the game, except in Tutorial or multiplayer or when already
	/// paused. Pause still applies CanPause.
	/// </summary>
	void OnApplicationPause ( bool pause ) {
		if (pause && !paused && !TutorialGame && !MultiplayerGame) Pause();
	}
}
