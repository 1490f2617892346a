using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static bool Visible(string path) {
		GameObject g = GameObject.Find(path);
		return g != null && g.GetComponent<UIButton>().Visible;
	}

	const string ui = "GlobalManagers/UI Camera/";

	// A first launch plays the tutorial: each prompt is continued, balls are taken from the rack and
	// shot until the dunk bar fills, a missed dunk fills it again, a dunk goes in once its step allows it, a reward is
	// scratched (every card holds shoes); then the tutorial is saved as finished and the game goes to the title.
	// Played again from Settings after a finished season (in the next season's court), a retry runs one
	// tutorial (its two steps log once each), and a quit just before its last step ends it unfinished.
	[Fact]
	public void TutorialStepsRunToTheirEnd() {
		Game.Start("{}");
		ScratchReward[] prizes = PlaySteps(() => EngineHost.Log.Contains("Flurry: Finish Tutorial [HasFinished, HasFinishedFalse]"), true);
		Assert.Contains("Flurry: Finish Tutorial [HasFinished, HasFinishedFalse]", EngineHost.Log);
		Assert.Equal(1, PlayerPrefs.GetInt("FinishedTutorial"));
		Assert.NotEmpty(prizes);
		Assert.All(prizes, prize => Assert.Equal(ScratchRewardType.Shoes, prize.type));
		Assert.Contains(CharacterManager.i.shoes, s => s.cost > 0 && CharacterManager.i.ShoesUnlocked(s.id));
		Game.WaitFor("3D Menus/Main");
		Assert.Equal("Hangar", Application.loadedLevelName);

		PlayerPrefs.SetInt("TeamMatchWins", 5);
		Game.Tap("3D Menus/Main/Settings Button");
		Game.WaitFor("Menus/Settings");
		Game.Tap("Menus/Settings/PlayTutorial Button");
		Game.WaitFor(ui + "Pause Button");
		Game.Tap(ui + "Pause Button");
		Game.Tap(ui + "Pause Screen/Retry Button");
		EngineHost.Seconds(2);
		PlaySteps(() => PlayerManager.i.MainPlayer.Dunks > 0);
		EngineHost.Seconds(4.5f);
		Assert.Equal(1, EngineHost.Log.Count(l => l.StartsWith("Flurry: Tutorial Shooting") && l.Contains("HasFinishedTrue")));
		Assert.Equal(1, EngineHost.Log.Count(l => l.StartsWith("Flurry: Tutorial Dunking") && l.Contains("HasFinishedTrue")));
		Game.Tap(ui + "Pause Button");
		Game.Tap(ui + "Pause Screen/Quit Button");
		Game.WaitFor("3D Menus/Main");
		Assert.DoesNotContain("Flurry: Finish Tutorial [HasFinished, HasFinishedTrue]", EngineHost.Log);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Answers each step until done says so, the first dunk missed when miss says so; returns the last scratch cards shown.
	static ScratchReward[] PlaySteps(System.Func<bool> done, bool miss = false) {
		ScratchReward[] prizes = new ScratchReward[0];
		for (int step = 0; step < 1200 && !done(); step++) {
			EngineHost.Seconds(0.25f);
			if (!GameManager.Exists() || PlayerManager.i.MainPlayer == null) continue;
			Player player = PlayerManager.i.MainPlayer;
			if (Visible(ui + "Tutorial/Continue Button")) Game.Tap(ui + "Tutorial/Continue Button");
			else if (Visible(ui + "Reward Screen/Continue Button")) Game.Tap(ui + "Reward Screen/Continue Button");
			else if (RewardScreen.i.Visible) {
				if (RewardScreen.i.GetComponentsInChildren<ScratchReward>().Length > 0) prizes = RewardScreen.i.GetComponentsInChildren<ScratchReward>();
				Game.Hold(ui + "Reward Screen/Scratch 1", 1f);
			}
			else if (player.CanDunk(false)) {
				Assert.True(TutorialManager.i.CanDunk, "a dunk is offered before the dunk step");
				if (miss) {
					// With no tap the dunk misses, and the bar is filled again for another try.
					miss = false;
					Game.Hold(Game.Shoot, 0.6f);
					EngineHost.Seconds(8);
					Assert.Equal(1f, player.DunkPower);
					continue;
				}
				Game.Hold(Game.Shoot, 0.1f);
				EngineHost.Seconds(0.5f);
				EngineHost.Touch(0, new Vector2(1000, 500));
				EngineHost.Frames(2);
				EngineHost.Release(0);
			}
			else if (player.CanShoot() && player.DunkPower < 1) Game.Hold(Game.Shoot, AnimationManager.i.perfectShotTime);
			else if (player.HoldingBall == null && BallRacks.i.tutorialRack.VisibleBalls > 0)
				player.transform.position = BallRacks.i.tutorialRack.transform.position;
		}
		return prizes;
	}
}
