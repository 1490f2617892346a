using System.Linq;
using UnityEngine;
using Xunit;

public class GameFlowTests
{
	[Fact]
	public void LaunchGoesFromTheLogoToTheTitleMainMenu() {
		Game.Start();
		Game.Until(5);
		Assert.NotNull(Object.FindObjectOfType<BAGLogoManager>());
		// The coin counter starts hidden, as every screen does, until a menu or game shows it.
		Assert.DoesNotContain(GameObject.Find("GlobalManagers/UI Camera/Coins").GetComponentsInChildren<Renderer>(), r => r.enabled);
		Game.WaitFor("3D Menus/Main");
		Assert.Equal("Hangar", Application.loadedLevelName);
		Assert.Contains("Flurry: Screen View [Screen, Title]", EngineHost.Log);
		// The title character faces the camera.
		Transform title = PlayerManager.i.MainPlayer.transform;
		Vector3 toCamera = Camera.main.transform.position - title.position;
		toCamera.y = 0;
		Assert.True(Vector3.Angle(title.forward, toCamera) < 30);
		// The multiplayer connecting notice waits for a match.
		Assert.False(GameObject.Find("GlobalManagers/UI Camera/Connecting").GetComponent<Renderer>().enabled);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void FirstLaunchGoesToTheTutorial() {
		Game.Start("{}");
		Game.Until(12);
		Assert.Equal("Court Base", Application.loadedLevelName);
		Assert.Equal(GameType.Tutorial, GameManager.i.GameType);
	}

	// Practice: the player takes a ball from the rack, a release on the perfect time scores two on the
	// score board, an early one misses with its hint, the Y key taunts, and with full dunk power the shoot button dunks,
	// which misses with no tap or a tap off the dunk bar's target, scores when a tap stops the bar on its target and
	// empties the bar; Retry starts with an empty bar, and with the miss hints off an early release shows none;
	// pause and quit go back to the title.
	[Fact]
	public void PracticeShotsScoreByTheirReleaseAndQuitReturnsToTheTitle() {
		Game.Start();
		Game.Play("3D Menus/Main/Singleplayer Button", "Menus/Arcade/Practice Button");
		Player player = PlayerManager.i.MainPlayer;
		Assert.Equal(GameType.Practice, GameManager.i.GameType);
		Assert.NotNull(player.HoldingBall);
		// The header shows with its parts, the POW text's among them.
		Assert.True(GameObject.Find("GlobalManagers/UI Camera/Header/POW").GetComponent<Renderer>().enabled);
		Vector3 rack = player.transform.position;
		// The pass and pause buttons are not part of the joystick: holding one leaves the player where he stands.
		Game.Hold(Game.Pass, 1);
		Assert.Equal(rack, player.transform.position);
		Game.Hold("GlobalManagers/UI Camera/Pause Button", 0.2f);
		Assert.Equal(rack, player.transform.position);
		EngineHost.Seconds(0.5f);
		Game.Tap("GlobalManagers/UI Camera/Pause Screen/Resume Button");
		Assert.False(GameManager.i.Paused);

		Game.Hold(Game.Shoot, AnimationManager.i.perfectShotTime);
		Ball made = BallManager.i.Balls.Last(b => b.IsShooting());
		EngineHost.Seconds(3);
		// The made ball drops through the net and bounces on the floor below it.
		Assert.True(Mathf.Abs(made.transform.position.z) < 2, "ball at " + made.transform.position);
		Assert.Equal(2, CourtManager.i.LeftScore);
		Assert.Equal(1, player.ShotsMade);
		Assert.Equal("2", ScoreUI.i.textMesh.Text);

		EngineHost.Seconds(2);
		Assert.NotNull(player.HoldingBall);
		Game.Hold(Game.Shoot, 0.3f);
		Assert.Equal(0, player.playerAnimator.animator.GetInteger("Taunt"));
		Game.Key("y");
		Assert.Equal(1, player.playerAnimator.animator.GetInteger("Taunt"));
		EngineHost.Seconds(1.8f);
		Assert.Contains(Object.FindObjectsOfType<FlyingText>(), t => t.text.Text == "Early Release");
		EngineHost.Seconds(1.2f);
		Assert.Equal(2, CourtManager.i.LeftScore);
		Assert.Equal(2, player.ShotsAttempted);

		EngineHost.Seconds(2);
		player.transform.position = new Vector3(10, 0, 0);
		player.DunkPower = 1;
		EngineHost.Frames(2);
		// A dunk with the press held and no tap misses, and its bar goes away for the next dunk.
		Game.Hold(Game.Shoot, 0.6f);
		EngineHost.Seconds(5);
		Assert.Equal(2, CourtManager.i.LeftScore);
		Assert.False(FloatingDunkBar.i.GetComponent<Renderer>().enabled);
		player.transform.position = rack;
		EngineHost.Seconds(2);
		// A touch elsewhere ends the press the dunk held (the shoot button was off when it was lifted). A tap that stops
		// the bar off its target misses too.
		Game.Move(new Vector2(1, 0), 0.1f);
		Game.Dunk(player, false);
		EngineHost.Seconds(5);
		Assert.Equal(2, CourtManager.i.LeftScore);
		player.transform.position = rack;
		EngineHost.Seconds(2);
		Game.Dunk(player);
		// The camera tilts down toward the dunker, and the dunk shakes it for more than a frame.
		float pitch = 0, shaken = 0;
		for (int n = Mathf.CeilToInt(4 / Time.frameTime); n > 0; n--) {
			EngineHost.Frames(1);
			pitch = Mathf.Max(pitch, Camera.main.transform.eulerAngles.x);
			if (Quaternion.Angle(Camera.main.transform.localRotation, Quaternion.identity) > 2) shaken++;
		}
		Assert.True(pitch > 16, "pitch " + pitch);
		Assert.True(shaken > 5, "shaken for " + shaken + " frames");
		Assert.Equal(1, player.Dunks);
		Assert.Equal(4, CourtManager.i.LeftScore);
		Assert.True(player.DunkPower < 1);
		// A full bar pulses; Retry starts again with an empty white one.
		player.DunkPower = 1;
		EngineHost.Seconds(1.2f);
		Game.Tap("GlobalManagers/UI Camera/Pause Button");
		Game.Tap("GlobalManagers/UI Camera/Pause Screen/Retry Button");
		EngineHost.Seconds(3);
		Assert.Equal(Color.white, DunkBarUI.i.controllerBar.GetComponent<Renderer>().material.GetColor("_MainColor"));
		// With the miss hints switched off, as Settings does, an early release shows none.
		FlyingTextManager.i.SetMissHints(false);
		Game.Hold(Game.Shoot, 0.3f);
		EngineHost.Seconds(1.8f);
		Assert.Equal(1, PlayerManager.i.MainPlayer.ShotsAttempted);
		Assert.DoesNotContain(Object.FindObjectsOfType<FlyingText>(), t => t.text.Text == "Early Release");

		Game.Tap("GlobalManagers/UI Camera/Pause Button");
		Assert.True(GameManager.i.Paused);
		Game.Tap("GlobalManagers/UI Camera/Pause Screen/Quit Button");
		// Back pressed while the title comes back still ends on its main menu.
		EngineHost.Seconds(1);
		Game.Key("escape");
		Game.WaitFor("3D Menus/Main");
		// Back at the title, the game's manager is off: the stats screen's Done returns to the menu.
		Game.Tap("3D Menus/Main/Scores Button");
		Game.Tap("Stats/Done Button");
		Game.WaitFor("3D Menus/Main");
		Assert.Empty(EngineHost.Exceptions);
	}

	// Hotspots: a made shot from a hotspot (near its edge) hits it and scores; a cone stuns; the clock ends the game and the score
	// goes into the local high scores, named on the scoreboard; the end screen's replay starts a new game.
	[Fact]
	public void HotspotsShotsHitHotspotsAndTheClockEndsTheGameIntoTheHighScores() {
		Game.Start("{\"FinishedTutorial\":1,\"FinishedHotspotsTutorial\":1}");
		Game.Play("3D Menus/Main/Singleplayer Button", "Menus/Arcade/Hotspots Button", "Menus/Hotspots/PlayHotspots Button");
		Player player = PlayerManager.i.MainPlayer;
		Assert.Equal(GameType.Hotspots, GameManager.i.GameType);
		Assert.True(CourtManager.i.GameOn);
		Hotspot spot = Object.FindObjectOfType<Hotspot>();
		Assert.NotNull(player.HoldingBall);

		player.transform.position = new Vector3(spot.transform.position.x + 1.2f, 0, spot.transform.position.z);
		Game.Hold(Game.Shoot, AnimationManager.i.perfectShotTime);
		// While the shot flies the player takes the next ball, which the next round's rack leaves out.
		EngineHost.Seconds(0.4f);
		player.transform.position = BallRacks.i.hotspotRack.transform.position;
		EngineHost.Seconds(1.6f);
		Assert.Equal(2, CourtManager.i.LeftScore);
		Assert.True(spot == null);
		Assert.NotNull(player.HoldingBall);
		Assert.Equal(5, BallRacks.i.hotspotRack.VisibleBalls);
		// The next round's clock starts again.
		Assert.True(CourtManager.i.GameClock > HotspotsGameManager.i.hotspotsGameTime - 1);
		// The next round's cones drop to the floor, and running into one stuns the player; a shot already in the air
		// still scores.
		EngineHost.Seconds(5);
		Cone cone = Object.FindObjectOfType<Cone>();
		Assert.True(cone.transform.position.y < 1f);
		player.transform.position = BallRacks.i.hotspotRack.transform.position;
		EngineHost.Seconds(1);
		spot = Object.FindObjectOfType<Hotspot>();
		player.transform.position = new Vector3(spot.transform.position.x + 1.2f, 0, spot.transform.position.z);
		Game.Hold(Game.Shoot, AnimationManager.i.perfectShotTime);
		EngineHost.Seconds(0.4f);
		player.transform.position = new Vector3(cone.transform.position.x, 0, cone.transform.position.z);
		EngineHost.Frames(3);
		Assert.Equal(PlayerAnimator.State.Stunned, player.State);
		EngineHost.Seconds(2);
		int score = CourtManager.i.LeftScore;
		Assert.True(score > 2);

		// After the buzzer the controls, still up while the game settles, take no more shots. Signed in (as a player
		// no other test reports for), the score goes to the leaderboard.
		Prime31.PlayGamesSettings.SignedIn = true;
		Prime31.PlayGamesSettings.PlayerName = "Hotspots";
		Prime31.PlayGameServices.authenticate();
		Object.FindObjectOfType<Ball>().Follow(player);
		for (int n = 0; n < 2400 && CourtManager.i.GameOn; n++) EngineHost.Frames(1);
		Assert.False(CourtManager.i.GameOn);
		Game.Hold(Game.Shoot, AnimationManager.i.perfectShotTime);
		Assert.Equal(PlayerAnimator.State.Idle, player.State);
		Assert.Equal(score, LocalHighScoreManager.i.GetScore("HOTSPOTS_SCORE"));
		Game.WaitFor("GlobalManagers/UI Camera/Leveling Screen/Continue Button");
		// The made shots go into the all-time stats; past this screen a reward is promised for the next day.
		Assert.Equal(player.ShotsMade, PlayerPrefs.GetInt("2pt Shots Made"));
		Game.Tap("GlobalManagers/UI Camera/Leveling Screen/Continue Button");
		EngineHost.Seconds(3);
		Assert.True(PlayerPrefs.HasKey("PushRewardId"));
		Assert.True(Game.Shown("GlobalManagers/UI Camera/End Game Screen/challengesTransform/Challenges"));
		Assert.Equal(score.ToString(), EndGameScreen.i.challengesTransform.Find("Score/Score Text").GetComponent<CCText>().Text);
		Assert.Contains(EngineHost.Log, l => l.StartsWith("Flurry: Hotspots End [Score, " + score + "]"));
		// The scoreboard lists it, and its name is typed in on the keyboard, also when the Friends tab, which lists the
		// leaderboard's score, takes the row over while the keyboard is open.
		const string row = "GlobalManagers/UI Camera/Scoreboard/Row 1/";
		Assert.Equal(score.ToString(), GameObject.Find(row + "Score").GetComponent<CCText>().Text);
		Game.Tap(row + "Name");
		try {
			Game.Tap("GlobalManagers/UI Camera/Scoreboard/Tab 2");
			Assert.Contains(score, PlayServicesHighScoreManager.i.AllScorers("hotspots_score", -1).Select(s => (int)s.value));
			EngineHost.Type("ANN");
			EngineHost.Seconds(0.5f);
			GameObject friend = GameObject.Find(row + "Name");
			Assert.True(friend.GetComponent<Renderer>().enabled);
			Assert.NotEqual("ANN", friend.GetComponent<CCText>().Text);
		} finally { Prime31.PlayGamesSettings.SignedIn = false; Prime31.PlayGamesSettings.PlayerName = "Player"; }
		Assert.Equal("ANN", LocalHighScoreManager.i.LocalScoresDict["HOTSPOTS_SCORE"][0].name);

		// A double tap on Replay starts one game: its first round has one hotspot.
		Game.DoubleTap("GlobalManagers/UI Camera/End Game Screen/challengesTransform/Challenges/Replay Button");
		Assert.Single(EngineHost.Log, l => l.StartsWith("Flurry: Replay Game"));
		for (int n = 0; n < 1800 && !CourtManager.i.GameOn; n++) EngineHost.Frames(1);
		Assert.True(CourtManager.i.GameOn);
		Assert.Equal(0, CourtManager.i.LeftScore);
		EngineHost.Seconds(1);
		Assert.Single(Object.FindObjectsOfType<Hotspot>());

		// Quitting while the game waits for a last shot to land leaves the next game able to end.
		EngineHost.Seconds(3);
		Game.Hold(Game.Shoot, AnimationManager.i.perfectShotTime);
		CourtManager.i.GameClock = 0.1f;
		EngineHost.Seconds(0.3f);
		Game.Tap("GlobalManagers/UI Camera/Pause Button");
		Game.Tap("GlobalManagers/UI Camera/Pause Screen/Quit Button");
		// A quit in the game's last second ends no game.
		Game.Play("3D Menus/Main/Singleplayer Button", "Menus/Arcade/Hotspots Button", "Menus/Hotspots/PlayHotspots Button");
		int ended = EngineHost.Log.Count(l => l.StartsWith("Game Over"));
		CourtManager.i.GameClock = 0.9f;
		Game.Tap("GlobalManagers/UI Camera/Pause Button");
		Game.Tap("GlobalManagers/UI Camera/Pause Screen/Quit Button");
		Game.Play("3D Menus/Main/Singleplayer Button", "Menus/Arcade/Hotspots Button", "Menus/Hotspots/PlayHotspots Button");
		Assert.Equal(ended, EngineHost.Log.Count(l => l.StartsWith("Game Over")));
		// Retry right after the start shows the new game's countdown until its game is on, and one first round.
		Game.Tap("GlobalManagers/UI Camera/Pause Button");
		Game.Tap("GlobalManagers/UI Camera/Pause Screen/Retry Button");
		for (int n = 0; n < 600 && !CourtManager.i.GameOn; n++) EngineHost.Frames(1);
		Assert.True(CountdownUI.i.text.GetComponent<Renderer>().enabled);
		EngineHost.Seconds(1);
		Assert.Single(Object.FindObjectsOfType<Hotspot>());
		// There a full dunk bar makes a dunk round, its dunk worth 50; after it the next round racks all its balls, and
		// with this seed it brings a powerup hotspot too: a shot taken on it starts the powerup, which multiplies the
		// points the shot scores.
		player = PlayerManager.i.MainPlayer;
		Random.InitState(9);
		Game.Dunk(player);
		for (int n = 0; n < 600 && player.Dunks == 0; n++) EngineHost.Frames(1);
		Assert.Equal(50, CourtManager.i.LeftScore);
		EngineHost.Seconds(3);
		Assert.Null(player.HoldingBall);
		Assert.Equal(6, BallRacks.i.hotspotRack.VisibleBalls);
		spot = Object.FindObjectsOfType<Hotspot>().Single(h => !HotspotsGameManager.i.hotspotsList.Any(p => p.x == h.transform.position.x && p.z == h.transform.position.z));
		player.transform.position = BallRacks.i.hotspotRack.transform.position;
		EngineHost.Seconds(1);
		player.transform.position = new Vector3(spot.transform.position.x + 1.2f, 0, spot.transform.position.z);
		int points = 0;
		System.Action<Player, Ball, int, ShotType> onScore = (p, b, n, t) => points = n;
		CourtManager.scoreEvent += onScore;
		try {
			Game.Hold(Game.Shoot, AnimationManager.i.perfectShotTime);
			EngineHost.Seconds(2);
		} finally { CourtManager.scoreEvent -= onScore; }
		Assert.True(PowerupManager.i.ScoreMultiplier() > 1);
		Assert.Equal((CourtManager.i.LeftScore - 50) * (int)PowerupManager.i.ScoreMultiplier(), points);
		CourtManager.i.GameClock = 1;
		EngineHost.Seconds(6);
		Assert.False(CourtManager.i.GameOn);
	}

	// Team match: four players, a jump ball, a pass to the teammate (who gives it back), a block and a steal, the main
	// player runs into the front court and scores;
	// when the clock runs out the win is logged, its achievement and coins are kept and the next opponent follows.
	[Fact]
	public void TeamMatchRunsToItsEndAndLogsTheResult() {
		Game.Start();
		Game.Play("3D Menus/Main/Singleplayer Button", "Menus/Arcade/TeamMatch Button", "Team Match/Play Button");
		int firstOpponent = TeamMatchManager.i.NextOpponent();
		Assert.False(Game.Shown("Team Match"));
		// Play came before the map's zoom ended: its popup stays hidden with the screen.
		Assert.False(GameObject.Find("Team Match/Map/popupTransform/Team Header").GetComponent<Renderer>().enabled);
		Assert.Equal(GameType.Arcade, GameManager.i.GameType);
		Assert.Equal(4, PlayerManager.i.Players.Count);
		for (int n = 0; n < 1200 && !CourtManager.i.GameOn; n++) EngineHost.Frames(1);
		for (int n = 0; n < 1800 && PlayerManager.i.TeamHasBall() == false; n++) EngineHost.Frames(1);
		// A teammate sent for the ball who already holds it keeps it through the inbound.
		Player fetcher = CourtManager.i.SecondPlayerForTeam(0);
		BallManager.i.MainBall.Follow(fetcher);
		CourtManager.i.GiveTeamBall(0, false);
		EngineHost.Frames(2);
		Assert.Equal(fetcher, BallManager.i.MainBall.Owner);
		for (int n = 0; n < 1800 && PlayerManager.i.TeamHasBall() == false; n++) EngineHost.Frames(1);
		Player player = PlayerManager.i.MainPlayer;
		// With the bots holding still, each tap passes, also the one after a tap let go while its pass
		// made the button unusable.
		Bot[] bots = Object.FindObjectsOfType<Bot>();
		foreach (Bot bot in bots) bot.StopThinking();
		Player from = player.HoldingBall != null ? player : player.Teammate;
		for (int pass = 0; pass < 3; pass++, from = from.Teammate) {
			Game.Tap(Game.Pass);
			for (int n = 0; n < 60 && from.Teammate.HoldingBall == null; n++) EngineHost.Frames(1);
			Assert.NotNull(from.Teammate.HoldingBall);
		}
		// On defence the shoot button blocks an opponent's shot rising beside the player, and the pass button
		// reaches for the ball he holds.
		Player rival = player.ClosestOpponent();
		rival.transform.position = player.transform.position + new Vector3(1, 0, 0);
		BallManager.i.MainBall.Follow(rival);
		EngineHost.Frames(2);
		rival.ShootJump(Vector3.zero);
		Game.Tap(Game.Shoot);
		Assert.Equal(1, player.Blocks);
		EngineHost.Seconds(1);
		rival.transform.position = player.transform.position + new Vector3(1, 0, 0);
		BallManager.i.MainBall.Follow(rival);
		EngineHost.Touch(0, EngineHost.ScreenPointOf(GameObject.Find(Game.Pass)));
		EngineHost.Frames(2);
		Assert.Equal(PlayerAnimator.State.Stealing, player.State);
		EngineHost.Release(0);
		foreach (Bot bot in bots) bot.StartThinking();

		// A bot may steal or block, so the team takes its possessions until it leads. Each shot is
		// taken just past half court, where a basket is a three against the bots' twos.
		while (CourtManager.i.GameOn && CourtManager.i.LeftScore <= CourtManager.i.RightScore) {
			for (int n = 0; n < 1800 && !PlayerManager.i.TeamHasBall(); n++) EngineHost.Frames(1);
			if (player.HoldingBall == null) Game.Tap(Game.Pass);
			for (int n = 0; n < 60 && player.Teammate.HoldingBall != null; n++) EngineHost.Frames(1);
			float dir = player.transform.position.x < 0.5f ? 1 : -1;
			Game.Move(new Vector2(dir, 0), 2.5f, () => Mathf.Abs(player.transform.position.x - 0.5f) < 0.5f || player.HoldingBall == null);
			if (player.HoldingBall == null) continue;
			Game.Hold(Game.Shoot, AnimationManager.i.perfectShotTime);
			EngineHost.Seconds(2);
		}
		Assert.True(CourtManager.i.LeftScore > CourtManager.i.RightScore);
		// The other team's inbounder, once he has the ball, turns to the court to pass it in.
		Player inbounder = CourtManager.i.SecondPlayerForTeam(1);
		for (int n = 0; n < 600 && inbounder.HoldingBall == null; n++) EngineHost.Frames(1);
		EngineHost.Frames(2);
		Assert.True(Vector3.Angle(inbounder.transform.forward, -inbounder.transform.position) < 20);

		CourtManager.i.GameClock = 1;
		EngineHost.Seconds(6);
		Assert.False(CourtManager.i.GameOn);
		Assert.Equal(1, TeamMatchManager.i.GetWins());
		Assert.NotEqual(firstOpponent, TeamMatchManager.i.NextOpponent());
		Game.WaitFor("GlobalManagers/UI Camera/Leveling Screen/Continue Button");
		Game.Tap("GlobalManagers/UI Camera/Leveling Screen/Continue Button");
		EngineHost.Seconds(3);
		Assert.True(Game.Shown("GlobalManagers/UI Camera/End Game Screen/arcadeTransform/Arcade"));
		Assert.Equal(1, PlayerPrefs.GetInt("WIN_TEAM_MATCH"));
		// The win's coins are given, its threes counted and at least a tenth of the level bar filled.
		Assert.Equal(700, CurrencyManager.i.Amount);
		Assert.Equal(player.ShotsMade3Pt, PlayerPrefs.GetInt("3pt Shots Made"));
		Assert.True(PlayerPrefs.GetInt("LevelProgress") >= 10);

		// The map follows the end screen; a double tap on its Play starts the next match once, against the next team on
		// the map, with no title menu between.
		int nextOpponent = TeamMatchManager.i.NextOpponent();
		int titles = EngineHost.Log.Count(l => l == "Flurry: Screen View [Screen, Title]");
		Game.Tap("GlobalManagers/UI Camera/End Game Screen/arcadeTransform/Arcade/Continue Button");
		Game.WaitFor("Team Match");
		Game.DoubleTap("Team Match/Play Button");
		Assert.Single(EngineHost.Log, l => l.StartsWith("Flurry: Replay Game"));
		for (int n = 0; n < 1800 && !CourtManager.i.GameOn; n++) EngineHost.Frames(1);
		Assert.True(CourtManager.i.GameOn);
		Assert.Equal(nextOpponent, CharacterManager.i.TeamForCharID(PlayerManager.i.OpponentID).id);
		// The season's second match is still an easy one.
		Assert.Equal(GameDifficulty.Easy, GameManager.i.difficulty);

		// Retry from a match's pause starts the same match again at 0-0 with its clock, with the pause screen gone, and
		// a shot in the air at the pause does not go on into the new match.
		EngineHost.Seconds(1);
		for (int n = 0; n < 1800 && !PlayerManager.i.TeamHasBall(); n++) EngineHost.Frames(1);
		player = PlayerManager.i.MainPlayer;
		if (player.HoldingBall == null) Game.Tap(Game.Pass);
		for (int n = 0; n < 120 && player.HoldingBall == null; n++) EngineHost.Frames(1);
		foreach (Bot bot in Object.FindObjectsOfType<Bot>()) { bot.StopThinking(); bot.transform.position = new Vector3(-10, 0, 0); }
		player.transform.position = new Vector3(6, 0, 0);
		// A tie at the buzzer goes to overtime.
		CourtManager.i.RightScore = CourtManager.i.LeftScore;
		CourtManager.i.GameClock = 1;
		EngineHost.Seconds(6);
		Assert.True(CourtManager.i.GameOn);
		Game.Hold(Game.Shoot, AnimationManager.i.perfectShotTime);
		EngineHost.Seconds(0.2f);
		Assert.Contains(BallManager.i.Balls, b => b.IsShooting());
		Game.Tap("GlobalManagers/UI Camera/Pause Button");
		Assert.True(GameManager.i.Paused);
		Game.Tap("GlobalManagers/UI Camera/Pause Screen/Retry Button");
		for (int n = 0; n < 1800 && !CourtManager.i.GameOn; n++) EngineHost.Frames(1);
		Assert.True(CourtManager.i.GameOn);
		Assert.Equal(nextOpponent, CharacterManager.i.TeamForCharID(PlayerManager.i.OpponentID).id);
		Assert.True(CourtManager.i.GameClock > GameManager.i.arcadeGameLength - 5);
		Assert.Equal(0, CourtManager.i.LeftScore + CourtManager.i.RightScore);
		Assert.Equal(titles, EngineHost.Log.Count(l => l == "Flurry: Screen View [Screen, Title]"));
		Assert.False(GameObject.Find("GlobalManagers/UI Camera/Pause Screen").GetComponent<Renderer>().enabled);
		Assert.Empty(EngineHost.Exceptions);
	}
}
