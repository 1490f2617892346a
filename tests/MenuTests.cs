using UnityEngine;
using Xunit;

public class MenuTests
{
	// Settings: music (which stops), miss hints and the floating joystick (which the rebuilt controller takes) flip
	// and are saved; Play Tutorial starts it, and quitting it goes back to the title.
	[Fact]
	public void SettingsTogglesPersist() {
		Game.Start();
		Game.WaitFor("3D Menus/Main");
		Game.Tap("3D Menus/Main/Settings Button");
		Game.WaitFor("Menus/Settings");
		Assert.True(MusicManager.i.MusicOn);
		Game.Tap("Menus/Settings/Music Button");
		Game.Tap("Menus/Settings/MissHints Button");
		Game.Tap("Menus/Settings/FloatJoystick Button");
		Game.Tap("Menus/Settings/Done Button");
		Assert.False(MusicManager.i.MusicOn);
		Assert.False(MusicManager.i.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("MusicOn", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("ShowMissHints", 1));
		Assert.Equal(1, PlayerPrefs.GetInt("FloatJoystick", 0));
		Assert.True(Object.FindObjectOfType<Joystick>().floatJoystick);
		// Back at the menu twice within its buttons' pop-in: they still end at their own size, upright.
		Game.Tap("3D Menus/Main/Settings Button");
		Game.Tap("Menus/Settings/Done Button");
		EngineHost.Seconds(2);
		foreach (Transform button in GameObject.Find("3D Menus/Main").transform) {
			Assert.Equal(Vector3.one, button.localScale);
			Assert.True(Quaternion.Angle(Quaternion.identity, button.localRotation) < 0.01f);
		}
		Game.WaitFor("3D Menus/Main");
		// The tutorial from Settings starts on its own court with a controller of its own.
		Game.Tap("3D Menus/Main/Settings Button");
		Game.WaitFor("Menus/Settings");
		Game.Tap("Menus/Settings/PlayTutorial Button");
		EngineHost.Seconds(8);
		Assert.Equal(GameType.Tutorial, GameManager.i.GameType);
		Assert.NotNull(Controller.i.MainPlayer);
		// Quitting it goes back to the title without its dialog.
		Assert.True(Tutorial.i.Visible);
		Game.Tap("GlobalManagers/UI Camera/Pause Button");
		Game.Tap("GlobalManagers/UI Camera/Pause Screen/Quit Button");
		Game.WaitFor("3D Menus/Main");
		Assert.False(Tutorial.i.Visible);
	}

	// More Games opens its store link, and the screen view is tracked.
	[Fact]
	public void MoreGamesOpensItsLinkAndIsTracked() {
		Game.Start();
		Game.WaitFor("3D Menus/Main");
		Game.Tap("3D Menus/Main/MoreInfo Button");
		Game.WaitFor("Menus/More Games");
		Game.Tap("Menus/More Games/Game Link");
		Assert.Contains(EngineHost.Log, l => l.StartsWith("OpenURL: https://play.google.com/store/apps/details?id="));
		Assert.Contains("Flurry: Screen View [Screen, More Games]", EngineHost.Log);
	}

	// The level bar's fill is saved; filling it past full (and only then) raises the level, saves it and opens the
	// reward screen.
	[Fact]
	public void LevelBarPastFullLevelsUp() {
		Game.Start();
		Game.WaitFor("3D Menus/Main");
		Assert.Equal(1, LevelingScreen.i.CurrentLevel);
		LevelingScreen.i.Show(0.5f);
		Game.WaitFor("GlobalManagers/UI Camera/Leveling Screen/Continue Button");
		Assert.Equal(1, LevelingScreen.i.CurrentLevel);
		Assert.Equal(50, PlayerPrefs.GetInt("LevelProgress"));
		Game.Tap("GlobalManagers/UI Camera/Leveling Screen/Continue Button");
		EngineHost.Seconds(2);
		Assert.False(RewardScreen.i.Visible);
		LevelingScreen.i.Show(0.6f);
		Game.WaitFor("GlobalManagers/UI Camera/Leveling Screen/Continue Button");
		Assert.Equal(2, LevelingScreen.i.CurrentLevel);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		Game.Tap("GlobalManagers/UI Camera/Leveling Screen/Continue Button");
		EngineHost.Seconds(2);
		Assert.True(RewardScreen.i.Visible);
		// The end screen's track that follows the level-up track gives the music back when it goes.
		MusicManager.i.PlayTrack(EndGameScreen.i.endScreenClip);
		MusicManager.i.RevertTrack();
		Assert.Equal(MusicManager.i.musicClip, MusicManager.i.GetComponent<AudioSource>().clip);
	}

	// Pause slows time almost to a stop; its Stats shows the game's stats, whose Done goes back to the pause screen;
	// resume brings time back and the game goes on with its controls.
	[Fact]
	public void PauseAndResume() {
		Game.Start();
		Game.Play("3D Menus/Main/Singleplayer Button", "Menus/Arcade/Practice Button");
		Game.Tap("GlobalManagers/UI Camera/Pause Button");
		Assert.True(GameManager.i.Paused);
		Assert.True(Time.timeScale < 0.01f);
		Game.Tap("GlobalManagers/UI Camera/Pause Screen/Stats Button");
		Assert.True(StatsScreen.i.Visible);
		Assert.Equal("CURRENT GAME", StatsScreen.i.subheaderText.Text);
		Assert.False(Game.Shown("GlobalManagers/UI Camera/Pause Screen/Resume Button"));
		Game.Tap("Stats/Done Button");
		Assert.False(StatsScreen.i.Visible);
		Assert.True(Game.Shown("GlobalManagers/UI Camera/Pause Screen/Resume Button"));
		Game.Tap("GlobalManagers/UI Camera/Pause Screen/Resume Button");
		EngineHost.Seconds(1);
		Assert.False(GameManager.i.Paused);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(CourtManager.i.GameOn);
		Assert.True(GameObject.Find(Game.Shoot).GetComponent<UIControllerButton>().Visible);
	}

	// The scores menu shows the all-time stats the games have added up; Back leaves it.
	[Fact]
	public void StatsShowTheAllTimeTotals() {
		Game.Start("{\"FinishedTutorial\":1,\"2pt Shots Made\":53,\"2pt Shots Attempted\":100,\"Steals\":2,\"Blocks\":3}");
		Game.WaitFor("3D Menus/Main");
		Game.Tap("3D Menus/Main/Scores Button");
		Assert.True(StatsScreen.i.Visible);
		Assert.Equal("53 / 100 2pt Shots (53%)", StatsScreen.i.shotsText.Text);
		Assert.Equal("0 / 0 3pt Shots (100%)", StatsScreen.i.shots2Text.Text);
		Assert.Equal("2 Steals", StatsScreen.i.stealsText.Text);
		Assert.Equal("3 Blocks", StatsScreen.i.blocksText.Text);
		// The Back key goes to the main menu and takes the stats away, as Done does.
		Game.Key("escape");
		Game.WaitFor("3D Menus/Main");
		Assert.False(StatsScreen.i.Visible);
	}

	// The challenge screen keeps the game type it is shown for, and its local game starts that game. The first hotspots
	// game starts after its tutorial's cards, which are then saved as seen.
	[Fact]
	public void TheChallengeScreensLocalGameStartsItsGameType() {
		Game.Start();
		Game.WaitFor("3D Menus/Main");
		ChallengeScreen.i.Show(GameType.Hotspots);
		Game.WaitFor("Menus/Challenge");
		Game.Tap("Menus/Challenge/LocalGame Button");
		Assert.False(Game.Shown("Menus/Challenge"));
		for (int n = 0; n < 20 && !CourtManager.i.GameOn; n++) {
			EngineHost.Seconds(1);
			if (Game.Shown("GlobalManagers/UI Camera/Tutorial/Continue Button")) Game.Tap("GlobalManagers/UI Camera/Tutorial/Continue Button");
		}
		Assert.Equal(GameType.Hotspots, GameManager.i.GameType);
		Assert.True(CourtManager.i.GameOn);
		Assert.Equal(1, PlayerPrefs.GetInt("FinishedHotspotsTutorial"));
	}
}
