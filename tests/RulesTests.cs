using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, checked in the title scene the host builds.
public class RulesTests
{
	static void Title() {
		Game.Start();
		Game.WaitFor("3D Menus/Main");
	}

	[Fact]
	public void ShotWorthAndPlacementFollowWhereThePlayerStands() {
		Title();
		Assert.Equal(2, Court.CalculateShotWorth(new Vector3(10, 0, 0), 0));
		Assert.Equal(3, Court.CalculateShotWorth(new Vector3(-2, 0, 0), 0));
		Assert.Equal(2, Court.CalculateShotWorth(new Vector3(-10, 0, 0), 1));
		Player p = PlayerManager.i.AddBot(new Vector3(-5, 0, 0), 0, -1).Player;
		Assert.Equal(ShotPlacement.Backcourt, Court.GetPlacement(p));
		p.transform.position = new Vector3(5, 0, 0);
		Assert.Equal(ShotPlacement.Frontcourt, Court.GetPlacement(p));
		Assert.Equal(new Vector3(15, 0, -25), Court.ConstrainToCourt(new Vector3(40, 0, -90)));
		// A multiplayer client is team 1 and shoots at the right basket, as the server does.
		Player client = PlayerManager.i.AddBot(new Vector3(10, 0, 0), 1, -1).Player;
		client.TargetBasket = CourtManager.i.RightBasket;
		Assert.Equal(ShotPlacement.Frontcourt, Court.GetPlacement(client));
		Assert.Equal(2, Court.CalculateShotWorth(client));

		// A ball shot from beyond the arc and shot again from inside it counts two the second time.
		p.TargetBasket = CourtManager.i.RightBasket;
		Ball ball = BallManager.i.CreateBall(Vector3.up);
		foreach (float x in new[] { -2f, 10f }) {
			EngineHost.Seconds(2);
			p.transform.position = new Vector3(x, 0, 0);
			ball.Follow(p);
			EngineHost.Frames(1);
			p.ShootJump(Vector3.zero);
			EngineHost.Seconds(0.8f);
			p.ShootRelease(true, 0f);
			EngineHost.Frames(1);
			Assert.Equal(Court.CalculateShotWorth(p), ball.ShotWorth);
		}
	}

	[Fact]
	public void PlayerManagerFindsPlayersByTeamAndNumber() {
		Title();
		Bot mate = PlayerManager.i.AddBot(Vector3.zero, 0, 2001);
		Bot rival = PlayerManager.i.AddBot(Vector3.zero, 1, 2002);
		EngineHost.Frames(1);
		Assert.Equal(new[] { rival.Player }, PlayerManager.i.PlayersForTeamNum(1).ToArray());
		Assert.Equal(rival.Player, PlayerManager.i.PlayerForNum(rival.Player.PlayerNum));
		Assert.Null(PlayerManager.i.PlayerForNum(99));
		Assert.Equal(rival.Player, mate.Player.ClosestOpponent());
		Assert.Equal(-1f, rival.Player.CourtSide);
		Assert.False(PlayerManager.i.TeamHasBall());
		BallManager.i.CreateBall(Vector3.up).Follow(mate.Player);
		Assert.True(PlayerManager.i.TeamHasBall());
	}

	// A release near the perfect time scores, wider for a better shooter; never from the backcourt.
	[Fact]
	public void ReleaseTimingDecidesTheShot() {
		Title();
		Player p = PlayerManager.i.AddBot(new Vector3(8, 0, 0), 0, -1).Player;
		float perfect = AnimationManager.i.perfectShotTime;
		p.shooting2PtAbility = 0f;
		Assert.True(p.CalculateWillScore(perfect, ShotPlacement.Frontcourt));
		Assert.False(p.CalculateWillScore(perfect + 0.1f, ShotPlacement.Frontcourt));
		Assert.Equal("Slightly Late", p.CalculateWillScoreStr(perfect + 0.1f, ShotPlacement.Frontcourt));
		Assert.Equal("Slightly Early", p.CalculateWillScoreStr(perfect - 0.1f, ShotPlacement.Frontcourt));
		Assert.Equal("Early Release", p.CalculateWillScoreStr(perfect - 0.5f, ShotPlacement.Frontcourt));
		p.shooting2PtAbility = 1f;
		Assert.True(p.CalculateWillScore(perfect + 0.1f, ShotPlacement.Frontcourt));
		Assert.Equal("IMPOSSIBLE", p.CalculateWillScoreStr(perfect, ShotPlacement.Backcourt));
		Assert.True(Player.ShotDifficulty(new Vector3(12, 0, 0), CourtManager.i.RightBasket) > Player.ShotDifficulty(new Vector3(-5, 0, 0), CourtManager.i.RightBasket));
	}

	// The main player's dunk is drawn from the unlocked dunks, so a bought dunk joins the draws; bots draw
	// from every dunk.
	[Fact]
	public void TheMainPlayerDunksOnlyUnlockedDunks() {
		Title();
		System.Func<bool, System.Collections.Generic.HashSet<int>> draws = main => {
			var seen = new System.Collections.Generic.HashSet<int>();
			for (int n = 0; n < 100; n++) seen.Add(AnimationManager.i.GetRandomDunkNum(main));
			return seen;
		};
		Assert.Equal(new[] { 1000, 1001 }, draws(true).OrderBy(d => d));
		Assert.Contains(1002, draws(false));
		CharacterManager.i.UnlockDunk(1002);
		Assert.Contains(1002, draws(true));
	}

	// Dunk power fills from scores and tells the modes once when full; a dunk needs it full, the
	// basket near and the ball in hand, a pass needs a teammate, a steal an opponent with the ball
	// within reach;
	// a block near an opponent rising to shoot knocks the ball away, and the shooter lands.
	[Fact]
	public void DunkPowerPassStealAndBlockRules() {
		Game.Start();
		Game.Play("3D Menus/Main/Singleplayer Button", "Menus/Arcade/Practice Button");
		Player a = PlayerManager.i.AddBot(new Vector3(9, 0, 0), 0, 2000).Player;
		Player b = PlayerManager.i.AddBot(new Vector3(9, 0, 1), 0, 2001).Player;
		Player rival = PlayerManager.i.AddBot(new Vector3(9, 0, 2), 1, 2002).Player;
		EngineHost.Frames(1);
		a.TargetBasket = CourtManager.i.RightBasket;
		// A basket fills the bar twice as fast once the team has 3 points.
		a.Score(null, 3, ShotType.Jump);
		float early = a.DunkPower;
		a.DunkPower = 0;
		CourtManager.i.LeftScore = 3;
		a.Score(null, 2, ShotType.Jump);
		Assert.Equal(2 * early, a.DunkPower, 3);
		CourtManager.i.LeftScore = 0;
		a.DunkPower = 0;
		int full = 0;
		System.Action<Player> onFull = p => full++;
		Player.dunkPowerFullEvent += onFull;
		try {
			a.IncreaseDunkPower(0.6f);
			a.IncreaseDunkPower(0.6f);
			a.IncreaseDunkPower(0.6f);
		} finally { Player.dunkPowerFullEvent -= onFull; }
		Assert.Equal(1f, a.DunkPower);
		Assert.Equal(1, full);

		Ball ball = BallManager.i.CreateBall(Vector3.up);
		ball.Follow(a);
		Assert.True(a.CanDunk(false));
		a.DunkPower = 0.5f;
		Assert.False(a.CanDunk(false));
		Assert.True(a.CanDunk(true));
		Assert.False(a.CanPass());
		a.Teammate = b;
		Assert.True(a.CanPass());
		a.Pass();
		Assert.False(a.CanDunk(true));
		EngineHost.Seconds(1);
		Assert.Equal(ball, b.HoldingBall);

		Assert.True(rival.CanSteal());
		rival.Steal(true);
		EngineHost.Frames(2);
		Assert.Null(b.HoldingBall);
		Assert.Equal(1, rival.Steals);
		Assert.False(rival.CanSteal());
		Assert.False(rival.CanBlock());
		EngineHost.Seconds(1);
		Assert.True(rival.CanBlock());

		ball.Follow(rival);
		rival.ShootJump(Vector3.zero);
		a.Block(false);
		Assert.Equal(1, a.Blocks);
		Assert.Null(rival.HoldingBall);
		EngineHost.Seconds(1);
		Assert.True(rival.CanMove());

		// Nobody takes the ball from a player in a dunk, and he does not pass it away. A dunk right after a
		// catch is not played with the catch's arms.
		Ball dunked = BallManager.i.CreateBall(Vector3.up);
		dunked.Follow(b);
		b.Teammate = a;
		b.Pass();
		for (int n = 0; n < 120 && a.HoldingBall != dunked; n++) EngineHost.Frames(1);
		a.DunkPower = 1;
		a.Dunk(-1);
		EngineHost.Frames(2);
		rival.Steal(true);
		a.Pass();
		Assert.Equal(dunked, a.HoldingBall);
		EngineHost.Seconds(0.3f);
		Assert.True(a.IsDunking());
		Assert.Equal(0f, a.playerAnimator.animator.GetLayerWeight(1));
		EngineHost.Seconds(3);

		// A basket the other copy of a match reports comes without its ball, and counts.
		CourtManager.i.Score(rival, null, 3, ShotType.Jump);
		Assert.Equal(3, CourtManager.i.RightScore);

		// In practice a ball that scored goes away, and nobody can catch it first.
		Ball made = BallManager.i.CreateBall(Vector3.up);
		made.Score(CourtManager.i.RightBasket, 2, ShotType.Jump);
		Assert.True(b.CanPickUpBall());
		b.CollideWithBall(made);
		Assert.Null(b.HoldingBall);

		// A player sent after a loose ball runs to it, not first to where he was last sent.
		rival.SetTarget(null, new Vector3(-12, 0, -20));
		EngineHost.Frames(1);
		Ball loose = BallManager.i.CreateBall(new Vector3(9, 0.5f, 15));
		rival.SetTarget(loose, null);
		float before = Vector3.Distance(rival.transform.position, loose.transform.position);
		EngineHost.Seconds(0.5f);
		Assert.True(Vector3.Distance(rival.transform.position, loose.transform.position) < before);
	}

	[Fact]
	public void HighScoresRankBestFirstAndTakeTheEnteredName() {
		Title();
		LocalHighScoreManager scores = LocalHighScoreManager.i;
		scores.ReportScore("Z", 0, "", "HOTSPOTS_SCORE");
		Assert.False(scores.ScoreIsHighScore(0, "HOTSPOTS_SCORE"));
		scores.ReportScore("A", 20, "", "HOTSPOTS_SCORE");
		scores.ReportScore("B", 50, "", "HOTSPOTS_SCORE");
		scores.ReportScore("C", 30, "", "HOTSPOTS_SCORE");
		Assert.Equal(new[] { 50, 30, 20, 0 }, scores.LocalScoresDict["HOTSPOTS_SCORE"].ConvertAll(s => s.score).ToArray());
		Assert.True(scores.ScoreIsHighScore(50, "HOTSPOTS_SCORE"));
		Assert.False(scores.ScoreIsHighScore(49, "HOTSPOTS_SCORE"));
		scores.UpdateScoreName("ZED", 30, "HOTSPOTS_SCORE");
		Assert.Equal("ZED", scores.LocalScoresDict["HOTSPOTS_SCORE"][1].name);
		Assert.Contains("ZED", PlayerPrefs.GetString("LocalScores"));
	}

	// Five opponents a season, none the player's own team, harder as it goes; the record is kept and shown at the
	// season's end.
	[Fact]
	public void TeamMatchSeasonRecordAndNextOpponent() {
		Title();
		TeamMatchManager tm = TeamMatchManager.i;
		int own = CharacterManager.i.TeamForCharID(CharacterManager.i.SelectedCharacterID).id;
		Assert.Equal(5, tm.GetOpponents().Count);
		Assert.DoesNotContain(own, tm.GetOpponents());
		int first = tm.NextOpponent();
		tm.LogMatch(true);
		tm.LogMatch(false);
		Assert.Equal(1, tm.GetWins());
		Assert.Equal(1, tm.GetLosses());
		Assert.Equal(tm.GetOpponents()[2], tm.NextOpponent());
		Assert.NotEqual(first, tm.NextOpponent());
		Assert.Equal(GameDifficulty.Medium, tm.DifficultyForMatch(tm.GetMatchesPlayed()));
		Assert.True(tm.IsRecord());
		tm.LogMatch(true); tm.LogMatch(true); tm.LogMatch(true);
		Assert.Equal(-1, tm.NextOpponent());
		// The season's end screen shows the record, keeps it as the best, reports it and starts a new season.
		TeamMatchEndScreen.i.Show();
		Assert.Equal("4 WINS, 1 LOSS", TeamMatchEndScreen.i.recordText.Text);
		Assert.Equal(4, PlayerPrefs.GetInt("TeamMatchBestRecord"));
		Assert.Contains(EngineHost.Log, l => l.Contains("Team Match End [Wins, Wins4], [Losses, Losses1]"));
		Assert.Equal(0, tm.GetMatchesPlayed());
	}

	// A dialog's button reaches the method the caller bound to it, with the dialog.
	[Fact]
	public void DialogButtonReachesItsEvent() {
		Title();
		Dialog d = DialogManager.i.ShowTwoButtonDialog("Get Ball", "Unlock?", "Unlock Ball", "No Thanks");
		GameObject store = StoreManager.i.gameObject;
		d.SetEvent("Cancel Button", store, "CloseDialogEvent");
		EngineHost.Seconds(0.5f);
		Game.Tap("Managers/DialogManager/Two Button Dialog(Clone)/Cancel Button");
		Assert.True(d == null);
	}

	// No ad is ready, so none shows; an ad made ready by this test plays and its reward is given.
	[Fact]
	public void AdsShowOnlyWhenReadyAndAVideoGivesItsReward() {
		Title();
		bool rewarded = false;
		AdManager.i.ShowRewardedVideo(() => rewarded = true);
		AdManager.i.ShowInterstitial("Test");
		EngineHost.Frames(2);
		Assert.False(rewarded);
		Assert.Contains("Flurry: Show Ad Failed [Description, No ads to show]", EngineHost.Log);

		Supersonic.MakeReadyForTest(true, true);
		AdManager.i.ShowRewardedVideo(() => rewarded = true);
		EngineHost.Frames(2);
		Assert.True(rewarded);
		Assert.Contains("vid ended", EngineHost.Log);
		AdManager.i.ShowInterstitial("Test");
		EngineHost.Frames(2);
		Assert.False(AdManager.i.ShowingInterstitial());
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(Supersonic.Agent.isInterstitialReady());
	}

	// The AI: scanning finds the opponent and positions around the player, and the blocking action
	// picks the position its scorers rate best: in the ball holder's line to his basket.
	[Fact]
	public void BlockingActionPicksAPositionBetweenTheHolderAndHisBasket() {
		Game.Start();
		Game.Play("3D Menus/Main/Singleplayer Button", "Menus/Arcade/Practice Button");
		Player holder = PlayerManager.i.AddBot(new Vector3(-2, 0, 0), 1, 2002).Player;
		Player guard = PlayerManager.i.MainPlayer;
		guard.transform.position = new Vector3(-4, 0, 3);
		EngineHost.Frames(1);
		if (guard.HoldingBall != null) guard.HoldingBall.Free();
		BallManager.i.CreateBall(Vector3.up).Follow(holder);
		PlayerAIContext context = new PlayerAIContext(guard);
		new ScanForEntities().Execute(context);
		new ScanForPositions().Execute(context);
		Assert.Single(context.opponents);
		Assert.NotEmpty(context.sampledPositions);

		MoveToBlockOpponent block = new MoveToBlockOpponent();
		block.scorers.Add(new OpponentSightToBasket { score = 1, factor = 10 });
		block.scorers.Add(new PositionProximityToSelf { score = 10, factor = 0.01f });
		block.Execute(context);
		Vector3 target = guard.PlayerAgent.TargetPos;
		Assert.True(guard.PlayerAgent.HasTarget);
		Assert.True(target.x < holder.transform.position.x);
		Assert.True(Mathf.Abs(target.z) < 2f);
	}

	// A bot runs faster the harder the game.
	[Fact]
	public void BotsRunFasterOnHarderGames() {
		Game.Start();
		Game.Play("3D Menus/Main/Singleplayer Button", "Menus/Arcade/Practice Button");
		Bot bot = PlayerManager.i.AddBot(new Vector3(-5, 0, 0), 1, 2002);
		EngineHost.Frames(1);
		GameManager.i.difficulty = GameDifficulty.Easy;
		bot.StartThinking();
		float easy = bot.Player.BaseSpeed;
		GameManager.i.difficulty = GameDifficulty.Medium;
		bot.StartThinking();
		float medium = bot.Player.BaseSpeed;
		GameManager.i.difficulty = GameDifficulty.Hard;
		bot.StartThinking();
		Assert.True(medium > easy);
		Assert.True(bot.Player.BaseSpeed > medium);
	}

	// A signed-in player's reported score reaches the leaderboard. A player signed out when opening the scoreboard
	// signs in on its Friends tab, which then lists the board best first, a page a row each: the next page starts
	// with the scorer after the first page's last row.
	[Fact]
	public void LeaderboardKeepsReportedScoresAndTheScoreboardShowsThemAfterSignIn() {
		Title();
		Prime31.PlayGamesSettings.SignedIn = true;
		try {
			Prime31.PlayGameServices.authenticate();
			EngineHost.Frames(2);
			LeaderboardManager.i.ReportScore(40, 0, "HOTSPOTS_SCORE");
			LeaderboardManager.i.ReportScore(25, 0, "HOTSPOTS_SCORE");
			for (int n = 1; n <= 6; n++) {
				Prime31.PlayGamesSettings.PlayerName = "Rival " + n;
				LeaderboardManager.i.ReportScore(n, 0, "HOTSPOTS_SCORE");
			}
			Prime31.PlayGamesSettings.PlayerName = "Player";
			Prime31.PlayGamesSettings.SignedIn = false;
			Prime31.PlayGameServices.authenticate();
			EngineHost.Frames(2);

			const string board = "GlobalManagers/UI Camera/Scoreboard/";
			Game.Tap("3D Menus/Main/Singleplayer Button");
			Assert.True(Game.Shown("Back Button"));
			Game.Tap("Menus/Arcade/Hotspots Button");
			Game.WaitFor("GlobalManagers/UI Camera/Scoreboard");
			Game.Tap(board + "Tab 2");
			Assert.True(Game.Shown(board + "Sign In"));
			Prime31.PlayGamesSettings.SignedIn = true;
			Game.Tap(board + "Sign In");
			Assert.False(Game.Shown(board + "Sign In"));
			Assert.Equal("40", GameObject.Find(board + "Row 1/Score").GetComponent<CCText>().Text);
			Assert.Equal(40, PlayServicesHighScoreManager.i.AllScorers("hotspots_score", -1)[0].value);
			// Seven scorers on five rows: the second page holds the last two.
			Game.Tap(board + "Right Arrow");
			Assert.Equal("2", GameObject.Find(board + "Row 1/Score").GetComponent<CCText>().Text);
			Assert.Equal("1", GameObject.Find(board + "Row 2/Score").GetComponent<CCText>().Text);
		} finally { Prime31.PlayGamesSettings.SignedIn = false; Prime31.PlayGamesSettings.PlayerName = "Player"; }
	}

	// A reward promised for a day after a game comes when the player is back at the title after that.
	[Fact]
	public void PushRewardOpensTheRewardScreenWhenDue() {
		Title();
		PushRewardManager.i.ScheduleLocalNotifications("GIVE_REWARD");
		PushRewardManager.i.CheckForLocalNotifications();
		Assert.False(RewardScreen.i.Visible);
		PushRewardManager.i.hoursUntilReward = -1;
		PushRewardManager.i.ScheduleLocalNotifications("GIVE_REWARD");
		PushRewardManager.i.CheckForLocalNotifications();
		Assert.True(RewardScreen.i.Visible);
		Assert.False(PlayerPrefs.HasKey("PushRewardId"));

		// Due at a start, it comes before the main menu, and Back waits for it instead of quitting the game.
		Game.Start("{\"FinishedTutorial\":1,\"PushRewardId\":\"GIVE_REWARD\",\"PushRewardTime\":\"0\"}");
		for (int n = 0; n < 600 && !RewardScreen.i.Visible; n++) EngineHost.Frames(1);
		Assert.False(Game.Shown("3D Menus/Main"));
		Game.Key("escape");
		EngineHost.Frames(2);
		Assert.DoesNotContain("Application.Quit", EngineHost.Log);
		Assert.True(RewardScreen.i.Visible);
	}

	// Three made shots in a hotspots game meet the first mission, once though the end saves twice; the next game
	// plays for the second. The end screen's Stats swaps the scoreboard for the missions view, and back.
	[Fact]
	public void MadeShotsCompleteTheFirstMission() {
		Game.Start("{\"FinishedTutorial\":1,\"FinishedHotspotsTutorial\":1}");
		Game.Play("3D Menus/Main/Singleplayer Button", "Menus/Arcade/Hotspots Button", "Menus/Hotspots/PlayHotspots Button");
		Player player = PlayerManager.i.MainPlayer;
		Mission done = null;
		System.Action<Mission, bool> onDone = (m, level) => done = m;
		MissionManager.completedMissionEvent += onDone;
		try {
			MissionManager.i.Save();
			Assert.False(MissionManager.i.CompletedMission);
			for (int shot = 0; shot < 3; shot++) {
				player.transform.position = BallRacks.i.hotspotRack.transform.position;
				for (int n = 0; n < 600 && player.HoldingBall == null; n++) EngineHost.Frames(1);
				Game.Hold(Game.Shoot, AnimationManager.i.perfectShotTime);
				EngineHost.Seconds(3);
			}
			Assert.Equal(3, player.ShotsMade + player.ShotsMade3Pt);
			CourtManager.i.GameClock = 1;
			Game.WaitFor("GlobalManagers/UI Camera/Leveling Screen/Continue Button");
		} finally { MissionManager.completedMissionEvent -= onDone; }
		Assert.True(MissionManager.i.CompletedMission);
		Assert.Equal("MAKE 3 SHOTS IN ONE GAME", done.description);
		Assert.Equal("MAKE A DUNK", MissionManager.i.Current.description);
		Game.Tap("GlobalManagers/UI Camera/Leveling Screen/Continue Button");
		EngineHost.Seconds(3);
		Assert.True(Scoreboard.i.Visible);
		const string stats = "GlobalManagers/UI Camera/End Game Screen/challengesTransform/Challenges/Stats Button";
		Game.Tap(stats);
		Assert.True(MissionsScreen.i.Visible);
		Assert.False(Scoreboard.i.Visible);
		Assert.Equal("MAKE A DUNK", MissionsScreen.i.missionText.Text);
		Assert.Equal("1 / 3", MissionsScreen.i.progressText.Text);
		Game.Tap(stats);
		Assert.True(Scoreboard.i.Visible);
		Assert.False(MissionsScreen.i.Visible);
	}
}
