// The first scene: the logo, and GlobalManagers with the managers and the UI camera (HUD and screens), which
// it keeps for the whole run. Each court scene has its own controller camera, which Settings replaces.
using UnityEngine;

/// <summary>
/// Builds the objects that live through the whole run. Logo builds the manager tree and the UI
/// camera inside one EngineHost.Prefab call. It hands the resulting pair to a new GlobalManagers as
/// its general objects, and only then adds the logo manager. Managers makes one child per manager
/// under "Managers" and fills in their prefabs and data tables. UICamera builds each HUD part and
/// screen under the camera and wires its buttons, by message name, to the object meant to handle
/// them. ControllerCamera is public because Hangar builds one for every court, and Settings keeps
/// it as a prefab.
/// </summary>
static class Globals
{
	public static void Logo() {
		// The array keeps the manager tree first and the UI camera second, and that order is what
		// GlobalManagers.general receives.
		GameObject[] managers = EngineHost.Prefab(() => new[] { Managers(), UICamera() });
		GlobalManagers gm = new GameObject("GlobalManagers").AddComponent<GlobalManagers>();
		gm.general = managers;
		// An empty array rather than null: this setup gives GlobalManagers no Android-only
		// objects.
		gm.android = new GameObject[0];
		// The logo comes last, once GlobalManagers already holds the managers and the UI camera.
		Build.Add<BAGLogoManager>("BAG Logo");
	}

	/// <summary>
	/// Every manager is a child named after its type under the given parent. So
	/// Manager&lt;CurrencyManager&gt;(root) yields the object at "Managers/CurrencyManager", the
	/// path Hangar looks up for the coin doubler.
	/// </summary>
	static T Manager<T>(Transform parent) where T : Component {
		return Build.Add<T>(typeof(T).Name, parent);
	}

	static GameObject Managers() {
		Transform root = Build.Obj("Managers").transform;
		CharacterManager characters = Manager<CharacterManager>(root);
		Roster.Fill(characters);
		characters.playerPrefab = Prefabs.Player();
		Manager<AnimationManager>(root).forceDunkNum = -1;
		Manager<AudioManager>(root);
		Manager<MusicManager>(root);
		UIManager ui = Manager<UIManager>(root);
		// The coin count gets a dedicated AudioSource on the UI manager's own object.
		ui.countCoinsSource = ui.gameObject.AddComponent<AudioSource>();
		Manager<CurrencyManager>(root);
		BallManager balls = Manager<BallManager>(root);
		// Three ball prefabs, each built by Prefabs.Ball with its own id (1000, 1001, 1002) stored
		// on the Ball component; the pool size of 12 is set beside them.
		balls.ballPrefabs = new[] { Prefabs.Ball(1000), Prefabs.Ball(1001), Prefabs.Ball(1002) };
		balls.poolSize = 12;
		Manager<DeviceManager>(root);
		Manager<TutorialManager>(root);
		AdManager ads = Manager<AdManager>(root);
		ads.gameObject.AddComponent<SupersonicEvents>();
		Manager<CourtManager>(root);
		Manager<PlayerManager>(root);
		HotspotsGameManager hotspots = Manager<HotspotsGameManager>(root);
		// The regular hotspots, the powerup hotspot and Hangar's shootout and around-the-world
		// managers all use the same Prefabs.Hotspot recipe.
		hotspots.hotspotPrefabs = new[] { Prefabs.Hotspot() };
		hotspots.powerupHotspot = Prefabs.Hotspot();
		hotspots.coinPrefab = Prefabs.Coin();
		hotspots.obstaclePrefabs = new[] { Prefabs.Cone() };
		Manager<MultiplayerGameManager>(root);
		Manager<MultiplayerManager>(root);
		Manager<NetworkTime>(root);
		Manager<PushRewardManager>(root);
		Manager<TeamMatchManager>(root);
		Manager<LocalHighScoreManager>(root);
		Manager<PlayServicesHighScoreManager>(root);
		// One leaderboard, for the hotspots score, with the same name given in each of its three
		// string fields.
		Manager<LeaderboardManager>(root).leaderboards = new[] { new Leaderboard("HOTSPOTS_SCORE", "hotspots_score", "HOTSPOTS_SCORE", 0) };
		// Three achievements: winning a team match, and reaching 250 or 500 in hotspots.
		Manager<AchievementManager>(root).achievements = new[] { new Achievement("WIN_TEAM_MATCH", "win_team_match", "WIN_TEAM_MATCH", 0),
			new Achievement("250_IN_HOTSPOTS", "250_in_hotspots", "250_IN_HOTSPOTS", 0), new Achievement("500_IN_HOTSPOTS", "500_in_hotspots", "500_IN_HOTSPOTS", 0) };
		// Each mission pairs a stat name with a target, so "SCORE 20 POINTS" tracks the stat
		// "Score" up to 20.
		Manager<MissionManager>(root).missions = new[] {
			new Mission { description = "MAKE 3 SHOTS IN ONE GAME", stat = "ShotsMade", target = 3 },
			new Mission { description = "MAKE A DUNK", stat = "Dunks", target = 1 },
			new Mission { description = "SCORE 20 POINTS", stat = "Score", target = 20 } };
		Manager<StatsManager>(root);
		Manager<PowerupManager>(root);
		Manager<ReplayManager>(root);
		Manager<DailyChallengeManager>(root);
		Manager<AnalyticsManager>(root);
		FlyingTextManager flying = Manager<FlyingTextManager>(root);
		flying.coinTextPrefab = Prefabs.FlyingText();
		// Both flying texts come from the same FlyingText recipe; the score one is then renamed
		// "Score Text" so the two can be told apart by name.
		flying.scoreTextPrefab = Prefabs.FlyingText();
		flying.scoreTextPrefab.name = "Score Text";
		DialogManager dialogs = Manager<DialogManager>(root);
		// Dialog(false) gives a dialog with one button, and Dialog(true) adds a Cancel Button
		// beside it.
		dialogs.oneButtonDialogPrefab = Prefabs.Dialog(false);
		dialogs.twoButtonDialogPrefab = Prefabs.Dialog(true);
		return root.gameObject;
	}

	// The orthographic UI camera with the HUD and the screens in front of it.
	static GameObject UICamera() {
		// Tagged "UICamera", at the origin with no rotation, so it looks along +z at everything
		// placed in front of it at positive z.
		Camera cam = Build.Camera("UI Camera", "UICamera", Vector3.zero, Quaternion.identity, true);
		Transform ui = cam.transform;

		// The header's parts sit under it, so sliding it away takes them along.
		Transform header = Build.Screen<HeaderUI>("Header", ui).transform;
		Build.Screen<ScoreUI>("Score", header);
		Build.Screen<ClockUI>("Clock", header);
		BallsLeftUI ballsLeft = Build.Screen<BallsLeftUI>("Balls Left", header);
		// Three ball icons, "Ball 1" to "Ball 3", each with a visual, under the Balls Left part.
		ballsLeft.balls = Prefabs.Parts(ballsLeft.transform, "Ball", 3);
		DunkBarUI dunkBar = Build.Screen<DunkBarUI>("Dunk Bar", header);
		dunkBar.gameObject.AddComponent<AudioSource>();
		// These lines parent to the dunk bar's headerTransform and controllerTransform, so
		// Build.Screen must return a DunkBarUI with both already set.
		dunkBar.headerBar = Build.Visual(Build.Obj("Header Bar", dunkBar.headerTransform)).gameObject;
		dunkBar.headerBarBlurred = Build.Visual(Build.Obj("Header Bar Blurred", dunkBar.headerTransform)).gameObject;
		dunkBar.controllerBar = Build.Visual(Build.Obj("Controller Bar", dunkBar.controllerTransform)).gameObject;
		Build.Screen<POWManager>("POW", header);
		Build.Screen<PowerupUI>("Powerup", header);
		Build.Screen<ChainUI>("Chain", header);
		Build.Screen<CountdownUI>("Countdown", ui);
		// The dunk bar runs from its bottom to its top along x; the target mark sits in the middle, as the tutorial says.
		FloatingDunkBar floatingBar = Build.Screen<FloatingDunkBar>("Floating Dunk Bar", ui);
		floatingBar.bottomTransform.localPosition = new Vector3(-1.5f, 0, 0);
		floatingBar.topTransform.localPosition = new Vector3(1.5f, 0, 0);
		floatingBar.targetBarTransform.localPosition = Vector3.zero;
		Build.Screen<ShootingUI>("Shooting", ui);
		Build.Screen<ConnectingUI>("Connecting", ui);
		Build.Screen<WaitingForOpponentUI>("Waiting For Opponent", ui);
		Build.Screen<DunkRunway>("Dunk Runway", ui);
		PauseButton pause = Build.Button<PauseButton>(ui, "Pause Button", null, "Pause");
		// The button is created with no target because it doesn't exist yet; pointing it at its
		// own object lets the PauseButton there receive the "Pause" message.
		pause.target = pause.gameObject;
		// Top right, out of the lower-left quarter where a touch drives the joystick.
		pause.transform.position = new Vector3(8.4f, 4.5f, 10f);

		PauseScreen pauseScreen = Build.Screen<PauseScreen>("Pause Screen", ui);
		// One button per message name, each sending its message to the pause screen.
		Build.Buttons(pauseScreen.transform, pauseScreen.gameObject, "ResumeButtonPressed", "RetryButtonPressed", "StatsButtonPressed", "QuitButtonPressed");

		EndGameScreen end = Build.Screen<EndGameScreen>("End Game Screen", ui);
		end.arcadeScreen = Build.Screen<UIScreen>("Arcade", end.arcadeTransform);
		end.challengesScreen = Build.Screen<UIScreen>("Challenges", end.challengesTransform);
		end.hotspotsMultiplayerScreen = Build.Screen<UIScreen>("Hotspots Online", end.hotspotsOnlineTransform);
		// Text builds each path's missing parents, so "Score/Left Score" creates Score and
		// "Score/Right Score" then reuses it.
		foreach (string path in new[] { "Score/Left Score", "Score/Right Score", "Result Text", "Coins Earned/Item" }) Text(end.arcadeTransform, path);
		foreach (string path in new[] { "Score/Score Text", "Coins Earned/Item" }) Text(end.challengesTransform, path);
		foreach (string path in new[] { "Header/Left Score/Score Text", "Header/Right Score/Score Text", "Header/Left Score/Name", "Header/Right Score/Name" }) Text(end.hotspotsOnlineTransform, path);
		Build.Button(end.arcadeScreen.transform, "Continue Button", end.gameObject, "ContinueButtonPressed");
		// Every mode's screen gets a Quit Button, and arcade and challenges also get a Replay
		// Button, all sending to the end screen.
		foreach (UIScreen s in new[] { end.arcadeScreen, end.challengesScreen, end.hotspotsMultiplayerScreen }) {
			// Online, the rematch button is the replay: the screen turns it off once the opponent has left.
			if (s != end.hotspotsMultiplayerScreen) Build.Button(s.transform, "Replay Button", end.gameObject, "ReplayButtonPressed");
			Build.Button(s.transform, "Quit Button", end.gameObject, "QuitButtonPressed");
		}
		// The Rematch Button sends the same ReplayButtonPressed message as the replay buttons.
		end.rematchButton = Build.Button(end.hotspotsMultiplayerScreen.transform, "Rematch Button", end.gameObject, "ReplayButtonPressed");
		end.watchReplayButton = Build.Button(end.challengesScreen.transform, "Watch Replay Button", end.gameObject, "WatchReplayPressed");
		// The hotspots screen, where the scoreboard shows, switches it with the missions view.
		Build.Button(end.challengesScreen.transform, "Stats Button", end.gameObject, "StatsButtonPressed");

		Scoreboard board = Build.Screen<Scoreboard>("Scoreboard", ui);
		// Five rows of local scores; the newest one's name is typed in on the on-screen keyboard.
		board.scoreEntries = new Score[5];
		for (int r = 0; r < 5; r++) {
			Transform row = Build.Obj("Row " + (r + 1), board.transform).transform;
			// The name is a pressable text whose UIEditableText is set to send "ScoreNameEdited"
			// to the scoreboard.
			GameObject name = Build.Pressable(row, "Name");
			CCText nameText = Build.Add<CCText>(name);
			UIEditableText edit = name.AddComponent<UIEditableText>();
			edit.target = board.gameObject;
			edit.messageName = "ScoreNameEdited";
			board.scoreEntries[r] = new Score { score = Build.Text(row, "Score"), playerName = nameText, icon = Build.Visual(Build.Obj("Icon", row)),
				iconOverlay = Build.Visual(Build.Obj("Icon Overlay", row)), editableText = edit };
		}
		board.tabTransforms = new Transform[3];
		for (int t = 0; t < 3; t++) {
			// The third tab has no board of its own.
			UIButton tab = Build.Button(board.transform, "Tab " + (t + 1), t < 2 ? board.gameObject : null, "Category" + (t + 1) + "Pressed");
			tab.colors = new[] { Color.white, Color.grey };
			board.tabTransforms[t] = tab.transform;
		}
		board.signInButton = Build.Button(board.transform, "Sign In", board.gameObject, "FacebookLoginPressed");
		// Like the pause button, the Leaderboard button targets its own object, where a
		// ShowGameCenterButton is added.
		board.showNativeLeaderboard = Build.Button(board.transform, "Leaderboard", null, "ButtonPressed");
		board.showNativeLeaderboard.target = board.showNativeLeaderboard.gameObject;
		board.showNativeLeaderboard.gameObject.AddComponent<ShowGameCenterButton>();
		board.leftArrowButton = Build.Button(board.transform, "Left Arrow", board.gameObject, "PreviousPagePressed");
		board.rightArrowButton = Build.Button(board.transform, "Right Arrow", board.gameObject, "NextPagePressed");

		LevelingScreen leveling = Build.Screen<LevelingScreen>("Leveling Screen", ui);
		leveling.gameObject.AddComponent<AudioSource>();
		leveling.headerBar = Build.Visual(Build.Obj("Header Bar", leveling.transform)).gameObject;
		leveling.headerBarBlurred = Build.Visual(Build.Obj("Header Bar Blurred", leveling.transform)).gameObject;
		leveling.continueButton = Build.Button(leveling.transform, "Continue Button", leveling.gameObject, "ContinuePressed");
		// An empty array, so the leveling screen has no completion particles.
		leveling.completedParticles = new ParticleSystem[0];

		Build.Screen<CoinUI>("Coins", ui);
		RewardScreen reward = Build.Screen<RewardScreen>("Reward Screen", ui);
		reward.continueButton = Build.Button(reward.transform, "Continue Button", reward.gameObject, "ContinuePressed");
		reward.scratchOffItems = new ScratchOffItem[3];
		reward.rewardTransforms = new Transform[3];
		for (int n = 0; n < 3; n++) {
			GameObject item = Build.Obj("Scratch " + (n + 1), reward.transform);
			// The three cards sit at x = -3, 0 and 3 for n = 0, 1 and 2, all at y 1 and z 10.
			item.transform.position = new Vector3(-3 + 3 * n, 1, 10);
			// The scratch layer and the 2 by 2 box collider give a touch something to hit on each
			// card.
			item.layer = Build.ScratchLayer;
			item.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
			item.AddComponent<AudioSource>();
			reward.scratchOffItems[n] = Build.Add<ScratchOffItem>(item);
			reward.rewardTransforms[n] = Build.Obj("Reward " + (n + 1), reward.transform).transform;
			// Each prize lies just behind its card, so scratching the card shows it.
			reward.rewardTransforms[n].position = item.transform.position + new Vector3(0, 0, 0.1f);
		}
		// The chained assignment gives coinReward and coinRewardHigh the same coins prefab.
		reward.coinReward = reward.coinRewardHigh = Prefabs.Reward(ScratchRewardType.Coins);
		reward.teamReward = Prefabs.Reward(ScratchRewardType.Team);
		reward.dunkReward = Prefabs.Reward(ScratchRewardType.Dunk);
		reward.ballReward = Prefabs.Reward(ScratchRewardType.Ball);
		reward.shoeReward = Prefabs.Reward(ScratchRewardType.Shoes);

		Tutorial tutorial = Build.Screen<Tutorial>("Tutorial", ui);
		Build.Button(tutorial.transform, "Continue Button", tutorial.gameObject, "ContinuePressed");
		Build.Screen<StartGameUI>("Start Game", ui);
		Build.Screen<PostGameScreen>("Post Game", ui);
		Build.Screen<FloatingPlayerName>("Player Name", ui);
		Build.Screen<MissionsScreen>("Missions", ui);
		UIScreen vs = Build.Screen<UIScreen>("VS UI", ui);
		Text(vs.transform, "Left/Name");
		Text(vs.transform, "Right/Name");
		Build.Screen<Swiper>("Swiper", ui);
		Build.Screen<Fader>("Fader", ui);
		return cam.gameObject;
	}

	/// <summary>
	/// Builds the parents named in a slash path under parent, reusing any that exist, and adds a
	/// text named by the last part. For example, "Header/Left Score/Name" ends as a Name text under
	/// Header/Left Score.
	/// </summary>
	static void Text(Transform parent, string path) {
		string[] parts = path.Split('/');
		Transform t = parent;
		// Transform.Find returns null when no direct child has that name, and only then does ??
		// build one.
		for (int i = 0; i < parts.Length - 1; i++) t = t.Find(parts[i]) ?? Build.Obj(parts[i], t).transform;
		Build.Text(t, parts[parts.Length - 1]);
	}

	// The camera the on-screen joystick and the two action buttons sit in front of.
	public static GameObject ControllerCamera() {
		Camera cam = Build.Camera("Controller Camera", "Untagged", Vector3.zero, Quaternion.identity, true);
		// Depth 1 makes this camera render after cameras of depth 0, so the controls draw over
		// their view.
		cam.depth = 1;
		// The controller sits 10 units ahead of the camera, and the joystick and buttons are
		// placed relative to it.
		Controller controller = Build.Add<Controller>("Controller", cam.transform, 0, 0, 10);
		Joystick joystick = Build.Add<Joystick>("Joystick", controller.transform, -5, -2.5f, 0);
		// The stick gets a box collider so a touch can hit it.
		joystick.stick.gameObject.AddComponent<BoxCollider>();
		controller.joystick = joystick;
		// Both buttons sit on the right: a touch in the lower-left quarter drives the joystick.
		controller.leftButton = ControlButton(controller, "Left Button", 3.5f, "OnPlayerPass", null);
		// The right button, at x = 6, sends OnPlayerShootJump on press and OnPlayerShootRelease on
		// release; the left one, at 3.5, only sends OnPlayerPass on press.
		controller.rightButton = ControlButton(controller, "Right Button", 6, "OnPlayerShootJump", "OnPlayerShootRelease");
		return cam.gameObject;
	}

	static UIControllerButton ControlButton(Controller controller, string name, float x, string down, string up) {
		// Both buttons sit 3.5 below the controller, at the given x.
		GameObject g = Build.Obj(name, controller.transform, x, -3.5f, 0);
		g.layer = 28;
		Build.Visual(g);
		g.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
		UIControllerButton b = Build.Add<UIControllerButton>(g);
		b.downEvent = new UIEventTarget { target = controller.gameObject, message = down };
		// With no up message, the release target is null, as it is for the left button.
		b.upEvent = new UIEventTarget { target = up == null ? null : controller.gameObject, message = up };
		return b;
	}
}
