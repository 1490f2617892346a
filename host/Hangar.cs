// "Hangar": the court with its baskets and camera views, the title menus, the store's stage and the game,
// which the title starts in the same scene. "Court Base" is the tutorial's court with its own GameManager that
// launches by itself; "Court-" + team id is a court it loads beside it.
using UnityEngine;

/// <summary>
/// Registers each scene builder with EngineHost, and builds the court, cameras, game and title.
/// Register maps "Hangar", "Court Base" and one "Court-" scene per roster team to builders that run
/// later. The builders share objects by name rather than by reference: Title finds "Right Basket"
/// made by Court, the "Menus" group made by its own Menu calls, and "Managers/CurrencyManager" from
/// the first scene. So Court must run before Title, and the menus before Settings. The game manager
/// starts inactive; Scene leaves it off under the title, while CourtBase turns it on at once.
/// </summary>
static class Hangar
{
	public static void Register() {
		EngineHost.RegisterScene("Hangar", Scene);
		EngineHost.RegisterScene("Court Base", CourtBase);
		foreach (Team team in Roster.Teams()) {
			// Copying the name into a local gives each lambda only its own team's location.
			string location = team.locationName;
			EngineHost.RegisterScene("Court-" + team.id, () => Court(location));
		}
	}

	static void Scene() {
		// Brooklyn's court comes first, since Title looks up its "Right Basket" by name.
		Court("Brooklyn");
		Cameras();
		GameManager game = Game(false);
		Title(game);
	}

	static void CourtBase() {
		Cameras();
		GameManager game = Game(true);
		// Game leaves its object inactive; here it is switched on right away, with autoLaunch set.
		game.gameObject.SetActive(true);
	}

	public static void Court(string location) {
		Court court = Build.Add<Court>("Court");
		court.locationName = location;
		GameObject floor = Build.Obj("Floor", court.transform, 0, -0.5f, 0);
		// The floor box is 40 along x, 70 along z and 1 thick, centred at y -0.5, so its top lies
		// at y 0.
		floor.layer = Prefabs.Court;
		floor.AddComponent<BoxCollider>().size = new Vector3(40, 1, 70);
		court.surfaceRenderer = Build.Visual(floor);

		Transform locations = Build.Obj("Locations", court.transform).transform;
		foreach (string name in new[] { "Title Character Transform", "Customize Transform", "Free Throw Transform" }) {
			// Customize Transform sits at x -5, Free Throw Transform at x 6, and Title Character
			// Transform at the origin.
			GameObject spot = Build.Obj(name, locations, name == "Customize Transform" ? -5 : name == "Free Throw Transform" ? 6 : 0, 0, 0);
			// The title and store characters face the camera, as the store turns the teammate to.
			if (name != "Free Throw Transform") spot.transform.rotation = Quaternion.Euler(0, 180, 0);
		}
		Transform hotspots = Build.Obj("Hotspots", locations).transform;
		// Clear of the racks at (7.5, 0, -5) where the players start, so no cone drops on them.
		for (int i = 0; i < 8; i++) Build.Obj("Spot " + i, hotspots, 4 + (i % 4) * 2, 0, -10 + (i / 4) * 16 + (i % 2) * 2);
		Transform hard = Build.Obj("Hotspots (Hard)", locations).transform;
		// Three hard spots along x = 1.5, at z -10, 0 and 10.
		for (int i = 0; i < 3; i++) Build.Obj("Spot " + i, hard, 1.5f, 0, -10 + i * 10);
		Transform atw = Build.Obj("Around The World Hotspots", locations).transform;
		// The spots are named "1" to "6", the same numbering the around-the-world racks use.
		for (int i = 1; i <= 6; i++) Build.Obj(i.ToString(), atw).transform.localPosition = AroundTheWorldSpot(i);
		foreach (string mode in new[] { "Around The World", "Shootout" }) {
			Transform t = Build.Obj(mode, locations).transform;
			// Each mode gets two spots, "1" at z -4 and "2" at z 4, both at x 3.
			Build.Obj("1", t, 3, 0, -4);
			Build.Obj("2", t, 3, 0, 4);
		}

		Transform views = Build.Obj("Camera Views", court.transform).transform;
		// These nine views share the Main Camera's starting pose from Cameras: (0, 12, -50),
		// pitched 12 degrees down.
		foreach (string name in new[] { "Main", "Title View", "Start Title View", "Start Title 2 View", "Start Title 3 View", "Replay View", "Customize View", "Arcade View", "Missions View" })
			View(views, name, new Vector3(0, 12, -50), Quaternion.Euler(12, 0, 0));
		// Main Alt is higher and closer, at (0, 15, -40) and 15 degrees, while Hotspots keeps the
		// main position but looks level.
		View(views, "Main Alt", new Vector3(0, 15, -40), Quaternion.Euler(15, 0, 0));
		View(views, "Hotspots", new Vector3(0, 12, -50), Quaternion.identity);

		Basket(court.transform, 1);
		Basket(court.transform, -1);
	}

	// The i-th around-the-world spot, on an arc 10 units from the right basket; its rack stands there too.
	static Vector3 AroundTheWorldSpot(int i) {
		// Angles are i * 0.5 radians, so i = 1 gives about (8.2, 0, 8.8) and i = 6 about (11.6, 0,
		// -9.9), both on the court side of x 13.
		return new Vector3(13 - 10 * Mathf.Sin(i * 0.5f), 0, 10 * Mathf.Cos(i * 0.5f));
	}

	static void View(Transform parent, string name, Vector3 pos, Quaternion rot) {
		Transform t = Build.Obj(name, parent).transform;
		t.position = pos;
		t.rotation = rot;
	}

	// A basket at x = side * 13 facing the court: rim at height 10, backboard behind it, and a score
	// trigger between them that a made shot falls through.
	static void Basket(Transform parent, float side) {
		// side = 1 puts the Right Basket at x 13 and side = -1 the Left Basket at x -13; the tag
		// is set equal to the name.
		GameObject g = Build.Obj(side > 0 ? "Right Basket" : "Left Basket", parent, side * 13, 0, 0);
		g.tag = g.name;
		g.AddComponent<AudioSource>();
		GameObject hinge = Build.Obj("Hinge", g.transform, 0, 10, 0);
		// A kinematic rigidbody on the hinge at rim height, together with a HingeJoint, becomes
		// the basket's bendRigidbody.
		Rigidbody bend = hinge.AddComponent<Rigidbody>();
		bend.isKinematic = true;
		hinge.AddComponent<HingeJoint>();
		Build.Obj("Rim Center", g.transform, 0, 10, 0);
		// Offsets scale by side, so the rim edge lies 0.9 toward mid-court and the backboard 1.6
		// away from it: for the right basket at x 13, that is x 12.1 and 14.6.
		Build.Obj("Rim Edge", g.transform, -side * 0.9f, 10, 0);
		Build.Obj("Backboard Center", g.transform, side * 1f, 11.5f, 0);
		GameObject score = Build.Obj("Score", g.transform, side * 0.5f, 10.8f, 0);
		score.layer = Prefabs.Stadium;
		BoxCollider trigger = score.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		trigger.size = new Vector3(2, 1.4f, 1.6f);
		GameObject board = Build.Obj("Backboard", g.transform, side * 1.6f, 11.5f, 0);
		board.layer = Prefabs.Stadium;
		board.AddComponent<BoxCollider>().size = new Vector3(0.2f, 3.5f, 6);
		// Its colliders are set before the placeholders, so none is added on the basket itself.
		Basket basket = g.AddComponent<Basket>();
		basket.scoreCollider = trigger;
		basket.backboardCollider = board.GetComponent<Collider>();
		// An empty rim collider array, so only the score trigger and the backboard are set as
		// colliders here.
		basket.rimColliders = new Collider[0];
		basket.bendRigidbody = bend;
		Build.Fill(basket);
	}

	static void Cameras() {
		// Starts at the same pose as the Main view, with a narrow 28 degree field of view.
		Camera cam = Build.Camera("Main Camera", "MainCamera", new Vector3(0, 12, -50), Quaternion.Euler(12, 0, 0), false);
		cam.fieldOfView = 28;
		cam.gameObject.AddComponent<CameraShake>();
		Build.Add<CameraSway>(cam.gameObject);
		// GameCamera moves and turns the rig; the shake and sway turn the camera within it.
		GameObject rig = Build.Obj("Camera Rig");
		// The rig copies the camera's pose, and SetParent with worldPositionStays keeps the camera
		// where it is, leaving it at the rig's origin with no local rotation.
		rig.transform.position = cam.transform.position;
		rig.transform.rotation = cam.transform.rotation;
		cam.transform.SetParent(rig.transform, true);
		// CameraUtilities gets the rig as its cameraTransform, not the camera itself.
		Build.Add<CameraUtilities>(cam.gameObject).cameraTransform = rig.transform;
		// Its input blocker is set before the placeholders, as a basket's colliders are.
		GameCamera gc = rig.AddComponent<GameCamera>();
		gc.blurCamera = Build.Obj("Blur Camera", cam.transform);
		GameObject blocker = Build.Obj("Input Blocker", cam.transform);
		BoxCollider box = blocker.AddComponent<BoxCollider>();
		// The blocker's collider starts disabled.
		box.enabled = false;
		gc.inputBlocker = box;
		gc.acceleratedTilt = Build.Add<CameraAcceleratedTilt>("Tilt", cam.transform);
		Build.Fill(gc);
		// A separate camera holds the vignette, 5 units in front of it.
		Camera vignetteCam = Build.Camera("Vignette Camera", "VignetteCamera", Vector3.zero, Quaternion.identity, true);
		GameObject vignette = Build.Obj("Vignette", vignetteCam.transform, 0, 0, 5);
		Build.Visual(vignette);
		Build.Add<Vignette>(vignette);
		// Each scene built through Cameras, Hangar and Court Base alike, gets its own controller
		// camera.
		Globals.ControllerCamera();
	}

	// The game: its manager (inactive under the title until a game starts there), its ball racks and
	// the players' and balls' stand-ins for props.
	static GameManager Game(bool autoLaunch) {
		GameObject g = Build.Obj("GameManager");
		// Deactivated before GameManager is added, so Unity holds back the component's Awake until
		// the object is turned on.
		g.SetActive(false);
		GameManager game = Build.Add<GameManager>(g);
		game.autoLaunch = autoLaunch;
		game.practicePrefabs = new[] { EngineHost.Prefab(() => Build.Obj("Practice Prop")) };
		game.vsScreenPrefab = Prefabs.VSScreen();

		// The shootout and around-the-world managers read the court's spots when they start.
		Build.Add<ShootoutGameManager>("ShootoutGameManager").hotspotPrefabs = new[] { Prefabs.Hotspot() };
		Build.Add<AroundTheWorldGameManager>("AroundTheWorldGameManager").hotspotPrefabs = new[] { Prefabs.Hotspot() };
		Build.Add<HORSEGameManager>("HORSEGameManager");

		BallRacks racks = Build.Add<BallRacks>("Ball Racks");
		Vector3 start = new Vector3(7.5f, 0, -5);
		// The title rack stands at (-3, 0, 3) with 3 slots; at the start point, the hotspot rack
		// has 6 slots and the tutorial and practice racks 3 each.
		racks.titleRack = Prefabs.Rack("Title Rack", racks.transform, new Vector3(-3, 0, 3), 3);
		racks.hotspotRack = Prefabs.Rack("Hotspot Rack", racks.transform, start, 6);
		racks.tutorialRack = Prefabs.Rack("Tutorial Rack", racks.transform, start, 3);
		racks.practiceRacks.Add(Prefabs.Rack("Practice Rack", racks.transform, start, 3));
		// Around the world uses the first five spots and racks; the shootout gives the server the first three and the client the next three.
		for (int i = 1; i <= 6; i++) racks.aroundTheWorldRacks.Add(Prefabs.Rack("Around The World Rack " + i, racks.transform, AroundTheWorldSpot(i), 3));
		return game;
	}

	// The title: its manager, the menus it shows by path, the store's stage and screens.
	static void Title(GameManager game) {
		TitleManager title = Build.Add<TitleManager>("TitleManager");
		// The title and game managers are linked both ways.
		title.gameManager = game.gameObject;
		game.titleManager = title.gameObject;
		title.boombox = Build.Add<Boombox>("Boombox");
		// The back button is built at the root with no target, then pointed at its own object, as
		// the pause button is.
		BackButton back = Build.Button<BackButton>(null, "Back Button", null, "Back");
		back.target = back.gameObject;
		title.backButton = back.gameObject;
		GameObject t = title.gameObject;
		// Needs Court to have run, since GameObject.Find locates the Right Basket by name and the
		// Play Button is parented to it.
		Build.Button(GameObject.Find("Right Basket").transform, "Play Button", t, "SingleplayerPressed");

		// Menu creates the "3D Menus" group on its first use.
		Menu("3D Menus", "Main", t, "SingleplayerPressed", "MultiplayerPressed", "RosterPressed", "ScoresPressed", "SettingsPressed", "MoreInfoPressed");
		Build.Screen<UIScreen>("Widgets");
		Menu("Menus", "Arcade", t, "TeamMatchPressed", "HotspotsPressed", "PracticePressed");
		Menu("Menus", "Multiplayer", t, "ShootoutPressed");
		Menu("Menus", "Hotspots", t, "PlayHotspotsPressed");
		// Called with no messages, so the More Games screen's only button is the Game Link added
		// below.
		UIScreen more = Menu("Menus", "More Games", t);
		UIButton link = Build.Button(more.transform, "Game Link", null, "ButtonPressed");
		link.target = link.gameObject;
		link.gameObject.AddComponent<GameLinkButton>();

		// GameObject.Find finds the "Menus" group that the Menu calls above created.
		SettingsScreen settings = Build.Screen<SettingsScreen>("Settings", GameObject.Find("Menus").transform);
		// The toggles follow the order of the first three buttons: music, miss hints, joystick.
		settings.toggles = new[] { Build.Visual(Build.Obj("Music Toggle", settings.transform)), Build.Visual(Build.Obj("Miss Hints Toggle", settings.transform)), Build.Visual(Build.Obj("Joystick Toggle", settings.transform)) };
		// Settings keeps a prefab built by the same ControllerCamera recipe the court cameras use.
		settings.controllerCameraPrefab = EngineHost.Prefab(() => Globals.ControllerCamera());
		Build.Buttons(settings.transform, settings.gameObject, "MusicPressed", "MissHintsPressed", "FloatJoystickPressed", "PlayTutorialPressed", "DonePressed");

		ChallengeScreen challenge = Build.Screen<ChallengeScreen>("Challenge", settings.transform.parent);
		Build.Buttons(challenge.transform, challenge.gameObject, "LocalGamePressed", "FacebookPressed", "GameCenterPressed", "RandomPressed");

		TeamMatchScreen teamMatch = Build.Screen<TeamMatchScreen>("Team Match");
		teamMatch.backButton = Build.Button(teamMatch.transform, "Back Button", teamMatch.gameObject, "BackPressed");
		Build.Button(teamMatch.transform, "Play Button", teamMatch.gameObject, "PlayTeamMatchPressed");
		TeamMatchMap map = Build.Add<TeamMatchMap>("Map", teamMatch.transform);
		// One map location per team in the character manager's list, named after the team.
		foreach (Team team in CharacterManager.i.teams) Build.Visual(Build.Obj(team.name, map.mapLocations));
		foreach (string name in new[] { "Team Text", "Location Text" }) Build.Text(map.popupTransform, name);
		Build.Visual(Build.Obj("Team Header", map.popupTransform));
		teamMatch.teamMatchMap = map;
		TeamMatchEndScene endScene = Build.Add<TeamMatchEndScene>("Team Match End Scene");
		endScene.fireworksGO = Build.Obj("Fireworks", endScene.transform);
		TeamMatchEndScreen teamMatchEnd = Build.Screen<TeamMatchEndScreen>("Team Match End");
		teamMatchEnd.continueButton = Build.Button(teamMatchEnd.transform, "Continue Button", teamMatchEnd.gameObject, "ContinuePressed");

		StatsScreen stats = Build.Screen<StatsScreen>("Stats");
		stats.resetButton = Build.Button(stats.transform, "Reset Button", stats.gameObject, "ResetPressed");
		stats.subheaderArrows = new[] { Build.Button(stats.transform, "Previous Button", stats.gameObject, "PreviousTypePressed"), Build.Button(stats.transform, "Next Button", stats.gameObject, "NextTypePressed") };
		Build.Button(stats.transform, "Done Button", stats.gameObject, "DonePressed");

		StoreManager store = Build.Add<StoreManager>("Store Manager");
		// The store's coin packs: a purchase calls back the store, or CurrencyManager for the doubler.
		PackManager packs = Build.Add<PackManager>("PackManager");
		packs.packs = new[] {
			new Pack { productIdentifier = "5K_COINS_PACK", purchaseCallbackObject = store.gameObject, purchaseMessage = "Give5kCoins" },
			new Pack { productIdentifier = "20K_COINS_PACK", purchaseCallbackObject = store.gameObject, purchaseMessage = "Give20kCoins" },
			new Pack { productIdentifier = "100K_COINS_PACK", purchaseCallbackObject = store.gameObject, purchaseMessage = "Give100kCoins" },
			new Pack { productIdentifier = "COIN_DOUBLER", purchaseCallbackObject = GameObject.Find("Managers/CurrencyManager"), purchaseMessage = "SetDoubleCoins" } };
		AttributeScreen attributes = Build.Screen<AttributeScreen>("Attributes");
		// Five attribute parts, each then given five stars, "Star 1" to "Star 5".
		attributes.attributeTransforms = Prefabs.Parts(attributes.transform, "Attribute", 5);
		foreach (Transform a in attributes.attributeTransforms) for (int s = 1; s <= 5; s++) Build.Visual(Build.Obj("Star " + s, a));
		Playerboard board = Build.Screen<Playerboard>("Playerboard");
		board.header = Build.Screen<UIScreen>("Header", board.transform);
		board.subheader = Build.Screen<UIScreen>("Subheader", board.transform);
		// The page count shows and hides with the subheader.
		board.subheaderText.transform.SetParent(board.subheader.transform, false);
		UnlockScreen unlock = Build.Screen<UnlockScreen>("Unlock", board.transform);
		unlock.unlockButton = Build.Button(unlock.transform, "Unlock Button", board.gameObject, "BuyPressed");
		// The cost and the level needed show and hide with their transforms.
		unlock.costText.transform.SetParent(unlock.costTransform, false);
		unlock.requiresText.transform.SetParent(unlock.requiresTransform, false);
		UnlockDunkScreen unlockDunk = Build.Screen<UnlockDunkScreen>("Unlock Dunk", board.transform);
		unlockDunk.costText.transform.SetParent(unlockDunk.costTransform, false);
		unlockDunk.requiresText.transform.SetParent(unlockDunk.requiresTransform, false);
		unlockDunk.unlockButton = Build.Button(unlockDunk.transform, "Unlock Button", board.gameObject, "BuyPressed");
		unlockDunk.previewButton = Build.Button(unlockDunk.transform, "Preview Button", null, null);
		TeamsScreen teams = Build.Screen<TeamsScreen>("Teams", board.transform);
		teams.switchButton = Build.Button(teams.transform, "Switch Button", teams.gameObject, "SwitchPressed");
		// The info button sends InfoPressed to the attribute screen, not to the teams screen.
		teams.infoButton = Build.Button(teams.transform, "Info Button", attributes.gameObject, "InfoPressed");
		for (int n = 1; n <= 9; n++) {
			// Nine team slots, each a two-colour button with a FloatingTeam.
			UIButton slot = Build.Button(teams.transform, "Team " + n, teams.gameObject, "ItemPressed");
			slot.colors = new[] { Color.white, Color.grey };
			Build.Add<FloatingTeam>(slot.gameObject);
		}
		board.teamsScreen = teams;
		ShoesScreen shoes = Build.Screen<ShoesScreen>("Shoes", board.transform);
		shoes.defaultScreen = Build.Button(shoes.transform, "Default Button", shoes.gameObject, "DefaultPressed");
		// Nine shoe slots under the group transform the shoes screen holds, each with a
		// FloatingShoe.
		for (int n = 1; n <= 9; n++) Build.Add<FloatingShoe>(Build.Button(shoes.shoesGroupTransform, "Slot " + n, shoes.gameObject, "ItemPressed").gameObject);
		board.shoesScreen = shoes;
		BallsScreen balls = Build.Screen<BallsScreen>("Balls", board.transform);
		balls.defaultScreen = Build.Button(balls.transform, "Default Button", null, null);
		for (int n = 1; n <= 9; n++) Build.Add<FloatingBall>(Build.Button(balls.ballsGroupTransform, "Slot " + n, balls.gameObject, "ItemPressed").gameObject);
		board.ballsScreen = balls;
		DunkScreen dunks = Build.Screen<DunkScreen>("Dunks", board.transform);
		dunks.slotButtons = new UIButton[0];
		for (int n = 1; n <= 9; n++) {
			UIButton slot = Build.Button(dunks.dunkGroupTransform, "Slot " + n, dunks.gameObject, "ItemPressed");
			Build.Visual(Build.Obj("Lock", slot.transform));
			Build.Visual(Build.Obj("Logo", slot.transform));
			slot.gameObject.AddComponent<FloatingItem>();
		}
		dunks.slotIconTransforms = new Transform[0];
		board.dunkScreen = dunks;
		board.extrasScreen = Build.Screen<StoreScreen>("Extras", board.transform);
		// The extras and coin buttons send their purchase messages to the store manager.
		Build.Buttons(board.extrasScreen.transform, store.gameObject, "Purchase2xCoins", "PurchaseUnlockAll");
		board.coinsScreen = Build.Screen<CoinScreen>("Coins", board.transform);
		Build.Buttons(board.coinsScreen.transform, store.gameObject, "Purchase5k", "Purchase20k", "Purchase100k");
		board.bigHeadsButton = Build.Button<UIToggleButton>(board.header.transform, "Big Heads", board.gameObject, "ToggleBigHeadsPressed");
		Build.Buttons(board.header.transform, board.gameObject, "PreviousCategoryPressed", "NextCategoryPressed");
		Build.Buttons(board.subheader.transform, board.gameObject, "PreviousGroupPressed", "NextGroupPressed");
	}

	static UIScreen Menu(string group, string name, GameObject target, params string[] messages) {
		// GameObject.Find only finds active objects, so the group is made on the first call for
		// that name and reused after that, as long as it stays active.
		GameObject parent = GameObject.Find(group) ?? Build.Obj(group);
		UIScreen screen = Build.Screen<UIScreen>(name, parent.transform);
		Build.Buttons(screen.transform, target, messages);
		return screen;
	}
}
