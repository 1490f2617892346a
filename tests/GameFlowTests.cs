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
		Game.WaitFor("3D Menus/Main");
		Assert.Equal("Hangar", Application.loadedLevelName);
		Assert.Contains("Flurry: Screen View [Screen, Title]", EngineHost.Log);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void FirstLaunchGoesToTheTutorial() {
		Game.Start("{}");
		Game.Until(12);
		Assert.Equal("Court Base", Application.loadedLevelName);
		Assert.Equal(GameType.Tutorial, GameManager.i.GameType);
	}

	// Practice: the player takes a ball from the rack, a release on the perfect time scores two, an
	// early one misses; pause and quit go back to the title.
	[Fact]
	public void PracticeShotsScoreByTheirReleaseAndQuitReturnsToTheTitle() {
		Game.Start();
		Game.Play("3D Menus/Main/Singleplayer Button", "Menus/Arcade/Practice Button");
		Player player = PlayerManager.i.MainPlayer;
		Assert.Equal(GameType.Practice, GameManager.i.GameType);
		Assert.NotNull(player.HoldingBall);

		Game.Hold(Game.Shoot, AnimationManager.i.perfectShotTime);
		EngineHost.Seconds(3);
		Assert.Equal(2, CourtManager.i.LeftScore);
		Assert.Equal(1, player.ShotsMade);

		EngineHost.Seconds(2);
		Assert.NotNull(player.HoldingBall);
		Game.Hold(Game.Shoot, 0.3f);
		EngineHost.Seconds(3);
		Assert.Equal(2, CourtManager.i.LeftScore);
		Assert.Equal(2, player.ShotsAttempted);

		Game.Tap("GlobalManagers/UI Camera/Pause Button");
		Assert.True(GameManager.i.Paused);
		Game.Tap("GlobalManagers/UI Camera/Pause Screen/Quit Button");
		Game.WaitFor("3D Menus/Main");
		Assert.Empty(EngineHost.Exceptions);
	}
}
