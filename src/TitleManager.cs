/*
 * Drives the title screen and its menus. Start either loads the tutorial or launches the title.
 * The launch may show an interstitial, resets the court, players and game modes, builds the title
 * character, then places the camera for a forced jump (multiplayer, challenge, store) or for the
 * main menu. Menu changes go through SetState, which sets camera smoothing, target, tilt and
 * vignette, then shows the screen after a delay. During that delay panningBetweenScreens holds
 * Back in Update and ShouldShowBackButton. currentScreen names the last screen shown, so a repeat
 * request is skipped until something clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using Prime31;

public class TitleManager : SingletonScript<TitleManager> {

	/// <summary>
	/// Raised from LaunchHelper once any interstitial or video has closed, before the court, balls
	/// and players are reset.
	/// </summary>
	public static event Action titleLaunchedEvent;
	/// <summary>
	/// Raised by SetState each time the Main state is entered, including returns through Back.
	/// </summary>
	public static event Action mainMenuShownEvent;
	
	/// <summary>
	/// Written at the end of SetState, or directly by the forced multiplayer jump, and read by
	/// Update, RosterPressed, ShowStoreScreen, ShouldShowBackButton and ShowMainMenu.
	/// </summary>
	public MenuState state;
    public GameObject gameManager;
    public BallRack titleRack;
    public AudioCrumb clickCrumb;
    public Boombox boombox;
	public GameObject backButton;
	/// <summary>
	/// Field of view for the title and menu views; Awake scales it by 1.125 on iPad, so the default
	/// 40 becomes 45.
	/// </summary>
	public float titleFOV = 40.0f;
	
	/// <summary>
	/// Id of the shoes whose texture was last put on titlePlayer; -1 stands for none and makes the
	/// next SetTitleCharacter apply the texture.
	/// </summary>
	private int titlePlayerShoes = -1;
	private Player titlePlayer;
	private bool firstMainMenuShow = true;

	/// <summary>
	/// True from the start of a delayed screen show until the screen has been shown.
	/// </summary>
	private bool panningBetweenScreens = false;

	/// <summary>
	/// Empty means no screen is current, so the next ShowScreen for any path goes through.
	/// </summary>
	private string currentScreen = string.Empty;

	public Player TitlePlayer {
		get {
			return titlePlayer;
		}
	}

	/// <summary>
	/// A missing key reads as 0, so this stays true until LoadLevelHelper stores 1; LaunchHelper
	/// uses it to hold back the interstitial on a session's first run.
	/// </summary>
	public bool FirstRunOfSession {
		get {
			return PlayerPrefs.GetInt("FirstRunOfSession") == 0;
		}
	}

	/// <summary>
	/// Runs before Start, so the widened field of view is already in place when LaunchHelper hands
	/// it to the camera.
	/// </summary>
	void Awake() {
		if(DeviceManager.i.IsiPad()) {
			titleFOV = titleFOV * 1.125f;
		}
	}
	// Use this for initialization
	void Start () {
		// WaitForSeconds counts scaled time, so at a time scale of 0 the waits in LaunchHelper
		// would never end.
		Time.timeScale = 1.0f;
		if(!TutorialManager.i.FinishedTutorial) {
			StartCoroutine(LoadTutorialHelper());
		} else {
			Fader.i.Show();
			Launch(true);	
		}
	}
	
	/// <summary>
	/// Hides the boombox and shows the fader before LoadGameLevel swipes to black and loads the
	/// "Court Base" scene.
	/// </summary>
	IEnumerator LoadTutorialHelper() {
		boombox.gameObject.SetActive(false);
		Fader.i.Show();
		LoadGameLevel(GameType.Tutorial);
		yield return null;
	}

	/// <summary>
	/// Missing force keys read as 0, meaning no jump. currentScreen is cleared so the screen shown
	/// later is not skipped as already current. LaunchHelper sets all three flags back to 0 when it
	/// completes.
	/// </summary>
	public void Launch(bool initialLaunch = false) {
		bool jumpToChallenge = PlayerPrefs.GetInt("ForceChallenge", 0) == 1;
		bool jumpToStore = PlayerPrefs.GetInt("ForceStore", 0) == 1;
		bool jumpToMultiplayer = PlayerPrefs.GetInt("ForceMultiplayer", 0) == 1;
		backButton.SetActive(true);

		currentScreen = string.Empty;
		StartCoroutine(LaunchHelper(initialLaunch, jumpToChallenge, jumpToStore, jumpToMultiplayer));
	}

	IEnumerator LaunchHelper(bool initialLaunch, bool jumpToChallenge, bool jumpToStore, bool jumpToMultiplayer) {
		// The interstitial goes to a returning player who has bought nothing and is past the
		// session's first run, or to any player on a jailbroken or cracked device, but never while
		// a forced jump is pending.
		if((!PackManager.HasBoughtSomething() && !Utilityx.FirstLaunch() && !FirstRunOfSession) ||
		   DeviceManager.i.IsJailbroken() || DeviceManager.i.IsCracked()) {
			if(!jumpToStore && !jumpToChallenge && !jumpToMultiplayer)
				AdManager.i.ShowInterstitial("Title Launch");
		}

		// Audio stays muted for at least 0.7 s and then for as long as an interstitial or video is
		// showing; volume and music come back only after that.
		AudioListener.volume = 0;
		yield return new WaitForSeconds(0.7f);
		while(AdManager.i.ShowingInterstitial() || AdManager.i.ShowingVideo()) {
			yield return null;
		}
		AudioListener.volume = 1;
		MusicManager.i.PlayMusic();
		AnalyticsManager.TrackScreen("Title");
		
		if(titleLaunchedEvent != null) {
			titleLaunchedEvent();
		}
		// The scene is reset before the title character is spawned, so a character or balls left
		// from a game do not remain.
		BallRacks.i.ShowTitle();
		CourtManager.i.Reset();
		BallManager.i.DespawnBalls();
		PlayerManager.i.ClearPlayers();
		HotspotsGameManager.i.Reset();
		ShootoutGameManager.i.Reset();
		boombox.gameObject.SetActive(true);
		UIManager.i.HideAll();
		Vignette.i.Hide();
		DunkRunway.i.Hide();
		GameCamera.i.defaultFOV = titleFOV;
		SetTitleCharacter(CharacterManager.i.SelectedCharacterID);
		StopCoroutine("ShowPlayersHelper");
		StoreManager.i.SetCharacterVisibility(false);
		
		// Forced multiplayer sets state and currentScreen directly instead of calling SetState,
		// hides every screen and rack, then connects.
		if(jumpToMultiplayer) {
			Debug.Log("loading MP....");
			Fader.i.Hide();
			Swiper.i.SwipeFromBlack();
			state = MenuState.Multiplayer;
			currentScreen = "Menus/Multiplayer";
			GameCamera.i.smoothing = 4.0f;
			GameCamera.i.FollowTransform = Court.current.CameraView("Arcade View");
			GameCamera.i.SetState(GameCamera.State.FollowTransform);
			Vignette.i.Show(1);
			Vignette.i.Fade(0.0f, 0.6f, 0.6f);
			HideAllScreens();	
			BallRacks.i.ClearAll();
			MultiplayerManager.i.ManualConnect();
		} else if(jumpToChallenge) {
			Fader.i.Hide();
			Swiper.i.SwipeFromBlack();
			Camera.main.fieldOfView = titleFOV;
			GameCamera.i.gameObject.transform.position = Court.current.CameraView("Missions View").position;
			GameCamera.i.gameObject.transform.rotation = Court.current.CameraView("Missions View").rotation;
		} else if(jumpToStore) {
			Fader.i.Hide();
			Swiper.i.SwipeFromBlack();
			Camera.main.fieldOfView = titleFOV;
			SetState(MenuState.Store);
		} else {
			// The first launch opens on one of three views, since Random.Range with int bounds
			// returns 0, 1 or 2. It waits for any reward screen to close before PanForTitle, then
			// waits while the camera reports the Action state.
			if (initialLaunch) {
				Fader.i.Show();
				yield return new WaitForSeconds(1);
				Fader.i.Hide();
				Swiper.i.SwipeFromBlack();

				string[] titleViews = new string[] {"Start Title View", "Start Title 2 View", "Start Title 3 View" };
				Transform startTransform = Court.current.CameraView(titleViews[UnityEngine.Random.Range(0, titleViews.Length)]);
				GameCamera.i.SetFOV(50);
				GameCamera.i.gameObject.transform.position = startTransform.position;
				GameCamera.i.gameObject.transform.rotation = startTransform.rotation;
				PushRewardManager.i.CheckForLocalNotifications();
				while(RewardScreen.i.Visible) {
					yield return null;
				}
				GameCamera.i.PanForTitle();

				while(GameCamera.i.GetState() == GameCamera.State.Action) {
					yield return null;
				}
			} else {
				Fader.i.Show();
				yield return new WaitForSeconds(1);
				Fader.i.Hide();
				Swiper.i.SwipeFromBlack();
				GameCamera.i.SetState(GameCamera.State.Idle, true);
				Camera.main.fieldOfView = titleFOV;
				GameCamera.i.gameObject.transform.position = Court.current.CameraView("Title View").position;
				GameCamera.i.gameObject.transform.rotation = Court.current.CameraView("Title View").rotation;
				PushRewardManager.i.CheckForLocalNotifications();
				while(RewardScreen.i.Visible) {
					yield return null;
				}
			} 
			
			// A Back pressed during the waits above set the main menu as current before HideAll.
			currentScreen = string.Empty;
			SetState(MenuState.Main);		
		}

		// VersionNumber becomes 110 on a first launch or when no value was stored; a nonzero
		// stored value is kept.
		if(!Utilityx.FirstLaunch() && PlayerPrefsx.GetInt("VersionNumber", 0) == 0) {
			PlayerPrefsx.SetInt("VersionNumber", 110);
		}else if(Utilityx.FirstLaunch()) {
			PlayerPrefsx.SetInt("VersionNumber", 110);
		}

		// Clearing the flags sends the next Launch to the main menu unless they are set again;
		// this is reached only if the coroutine runs to its end.
		PlayerPrefs.SetInt("ForceMultiplayer", 0);
		PlayerPrefs.SetInt("ForceStore", 0);
		PlayerPrefs.SetInt("ForceChallenge", 0);
	}

	void CloseDialogEvent(Dialog dialog) {
		UIManager.i.PlaySound(UISound.MainButton);
		dialog.Close();
	}
	
	/// <summary>
	/// The bot is rebuilt only when none exists or its id differs from the selected character; the
	/// old one is removed from PlayerManager and destroyed first. Both callers pass the selected id
	/// as charID.
	/// </summary>
	private void SetTitleCharacter(int charID) {
		if(titlePlayer == null || titlePlayer.id != CharacterManager.i.SelectedCharacterID) {
			if(titlePlayer != null) {
				PlayerManager.i.RemoveBot(titlePlayer);
				Destroy(titlePlayer.gameObject);
			}
			
			titlePlayer = PlayerManager.i.AddBot(Court.current.Location("Title Character Transform").position, 0, charID).Player;
			// With its Bot component disabled, the character stays at the title transform; it
			// becomes MainPlayer and can be spun through Spinnable.
			titlePlayer.GetComponent<Bot>().enabled = false;
			titlePlayer.name = titlePlayer.name + " (Bot 1)";
			titlePlayer.transform.rotation = Court.current.Location("Title Character Transform").rotation;
			titlePlayer.TargetBasket = CourtManager.i.RightBasket;
			titlePlayer.TeamNum = 0;
			PlayerManager.i.MainPlayer = titlePlayer;
			TitlePlayer tp = titlePlayer.gameObject.AddComponent<TitlePlayer>();
			titlePlayer.gameObject.AddComponent<Spinnable>();
			tp.Player.playerAnimator.SetIdle(210);
			// The new model has no shoe texture yet, whatever shoes the last one wore.
			titlePlayerShoes = -1;
		}

		// Shoes are re-textured when they or the character changed. For example, the same
		// character still wearing shoes 3 is skipped, and a rebuilt one always runs because
		// titlePlayerShoes is -1.
		int shoesID = CharacterManager.i.ShoesOnCharacter(CharacterManager.i.SelectedCharacterID).id;
		if(shoesID != titlePlayerShoes || titlePlayer.id != CharacterManager.i.SelectedCharacterID) {
			CharacterManager.i.SetShoesTexture(titlePlayer, titlePlayer.mainRenderer.material.mainTexture as Texture2D, shoesID);
			titlePlayerShoes = shoesID;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Back quits from the main menu; from any other state it returns to the main menu. An open
		// dialog covers the screen's own Back button, and waits for its answer. Like that button, it
		// also waits while a screen is still to show or a reward is up.
		if(Input.GetKeyDown(KeyCode.Escape) && FindObjectOfType(typeof(Dialog)) == null && !panningBetweenScreens && !RewardScreen.i.Visible) {
			if(state == MenuState.Main) {
				Application.Quit();
            } else {
                // As the Back button does, a match being sought is left first.
                if(MultiplayerManager.i.connected) {
                    MultiplayerManager.i.LeaveMatch();
                }
                SetState(MenuState.Main);
			}
		}
	}
		
	public void LoadGameLevel(GameType type) {
		StartCoroutine(LoadLevelHelper(type));
	}

	/// <summary>
	/// Storing 1 under "FirstRunOfSession" makes FirstRunOfSession false for later launches. The
	/// tutorial swipes to black and loads a scene; every other type enables and launches
	/// gameManager, then deactivates this object.
	/// </summary>
	IEnumerator LoadLevelHelper(GameType type) {
		UIManager.i.startGame.Play();
		PlayerPrefs.SetInt("GameType", (int) type);
		PlayerPrefs.SetInt("FirstRunOfSession", 1);
		 backButton.SetActive(false);
		StoreManager.i.SetCharacterVisibility(false);
		if(type == GameType.Tutorial) {
			yield return Swiper.i.SwipeToBlack();
			Fader.i.Show();
			UnityEngine.SceneManagement.SceneManager.LoadScene("Court Base");
		} else {
			gameManager.SetActive(true);
			gameManager.GetComponent<GameManager>().Launch();
			gameObject.SetActive(false);
		}
		boombox.gameObject.SetActive(false);
		yield return null;
	}
	
	/// <summary>
	/// Store slows the camera smoothing to 1 and turns tilt off; every other state turns tilt on.
	/// Except for Multiplayer and Arcade, the camera zooms back to titleFOV over 0.8 s when it
	/// differs, and the vignette is hidden.
	/// </summary>
	private void SetState(MenuState st) {

		if(st == MenuState.Store) {
			GameCamera.i.smoothing = 1.0f;
			GameCamera.i.SetState(GameCamera.State.FollowTransform);
			GameCamera.i.acceleratedTilt.enabled = false;


		} else {
			GameCamera.i.acceleratedTilt.enabled = true;
		}

		if(st != MenuState.Multiplayer && st != MenuState.Arcade) {
			if(Camera.main.fieldOfView != titleFOV) {
				CameraUtilities.ZoomCamera(Camera.main.fieldOfView, titleFOV, 0.8f);
			}
			Vignette.i.Hide();
		}
		
		// Each case hides the screens at once and shows its own after its delay, for example 0.25
		// s for Main and 1 s for Store, while the camera moves toward its new view.
		switch(st) {
		case MenuState.Main:
			ShowScreen("3D Menus/Main", 0.25f);
		 
			GameCamera.i.smoothing = 4.0f;
			GameCamera.i.FollowTransform = Court.current.CameraView("Title View");
			if(mainMenuShownEvent != null) {
				mainMenuShownEvent();
			}
			SetTitleCharacter(CharacterManager.i.SelectedCharacterID);
			break;
		case MenuState.Arcade:

			ShowScreen("Menus/Arcade", 0.1f);
			
			GameCamera.i.smoothing = 4.0f;
			GameCamera.i.FollowTransform = Court.current.CameraView("Missions View");
			GameCamera.i.SetState(GameCamera.State.FollowTransform);
			Vignette.i.Show(1);
			Vignette.i.Fade(0.0f, 0.6f, 0.6f);
			break;

		case MenuState.Multiplayer:
			ShowScreen("Menus/Multiplayer", 0.4f);
			
			GameCamera.i.smoothing = 4.0f;
			GameCamera.i.FollowTransform = Court.current.CameraView("Arcade View");
			GameCamera.i.SetState(GameCamera.State.FollowTransform);
			Vignette.i.Show(1);
			Vignette.i.Fade(0.0f, 0.6f, 0.6f);
			break;
		case MenuState.Store:
			ShowScreen("Menus/Store", 1f);

			GameCamera.i.smoothing = 3.0f;
			GameCamera.i.FollowTransform = Court.current.CameraView("Customize View");
			Playerboard.i.showRosterState = RosterState.Teams;
			MusicManager.i.PlayTrack(Playerboard.i.storeClip);
			UIManager.i.showShop.Play();
			Vignette.i.Show(1);
			Vignette.i.Fade(0.0f, 0.6f, 0.8f);
			StoreManager.i.SetCharacterVisibility(true);
			break;
		case MenuState.Scores:
			ShowScreen("Menus/Stats", 0.1f);
			break;
		case MenuState.Settings:
			ShowScreen("Menus/Settings", 0.0f);
			break;
		case MenuState.MoreGames:
			ShowScreen("Menus/More Games", 0.1f);
			break;
		case MenuState.Hotspots:
			ShowScreen("Menus/Hotspots", 0.1f);
			break;
		case MenuState.TeamMatch:
			HideAllScreens();
			// The menu screen just hidden is no longer current, so going back shows it again.
			currentScreen = string.Empty;
			TeamMatchScreen.i.Show();
			break;
		}
		
		// The coin display stays only on Store and Main.
		if(st != MenuState.Store && st != MenuState.Main) {
			CoinUI.i.Hide();		
		}
		
		
		// The widgets screen is kept visible on Main and hidden for every other state.
		UIScreen widgetsScreen = UIScreen.Show("Widgets");
		
		if(st == MenuState.Main) {
			if(!widgetsScreen.Visible)
				widgetsScreen.Show();
			CoinUI.i.Show();
		} else {
			if(widgetsScreen.Visible) {
				widgetsScreen.Hide();
			}
		}
		
		state = st;
	}
	
	/// <summary>
	/// The current screens go at once; the new one appears after time seconds through
	/// ShowScreenAfterHelper.
	/// </summary>
	void ShowScreen(string screenPath, float time) {
		HideAllScreens();
		StartCoroutine(ShowScreenAfterHelper(screenPath, time));
	}

	IEnumerator ShowScreenAfterHelper(string screenPath, float time) {
		panningBetweenScreens = true;
		yield return new WaitForSeconds(time);
		ShowScreen(screenPath);
		panningBetweenScreens = false;
	}

	/// <summary>
	/// Walks all nine paths: the requested one is shown with its animation and extra board, and
	/// each other one that was looked up is hidden. The right basket's button is then shown only
	/// for Main.
	/// </summary>
	void ShowScreen(string screenPath) {
		// Store, Missions and Stats are never looked up, so `screen` stays null for them and they are
		// shown through Playerboard, MissionsScreen and StatsScreen instead.
		string[] screens = { "3D Menus/Main", "Menus/Arcade", "Menus/Multiplayer", "Menus/Store", "Menus/Stats", "Menus/Settings", "Menus/Missions", "Menus/More Games", "Menus/Hotspots" };

		if(screenPath == currentScreen) {
			return;
		}

		for(int i = 0; i < screens.Length; i++) {
			UIScreen screen = null;
			if(screens[i] != "Menus/Store" && screens[i] != "Menus/Missions" && screens[i] != "Menus/Stats")
				screen = UIScreen.Find(screens[i]);


			if(screens[i] == screenPath) {
				if(screen != null) {
					screen.Show();
				}

				if(screenPath == "3D Menus/Main") {
					
					BerpIn.BerpInChildren(screen.transform, 0.4f, 0.02f, 0.2f);
					RotateIn.RotateInChildren(screen.transform, 0.5f, new Vector3(0.0f, 0.0f, -30.0f), 0.12f);
		
					CoinUI.i.Show();
					if(firstMainMenuShow) {
						firstMainMenuShow = false;
					}
					UIManager.i.showMainMenu.Play();
				}

				if(screenPath == "Menus/Arcade") {
					BerpIn.ReverseBerpInChildren(screen.transform, 0.3f, 0.02f, 0.2f);
					UIManager.i.showArcadeMenu.Play();
				}

				if(screenPath == "Menus/Multiplayer") {
					BerpIn.ReverseBerpInChildren(screen.transform, 0.3f, 0.02f, 0.2f);
					UIManager.i.showArcadeMenu.Play();
				}

				if(screenPath == "Menus/Stats") {
					StatsScreen.i.Show();
				}

				if(screenPath == "Menus/Missions") {
					MissionsScreen.i.ShowFull();
				}

				if(screenPath == "Menus/Hotspots") {
					Scoreboard.i.Show();
					BerpIn.BerpInChildren(screen.transform, 0.4f, 0.02f, 0.2f);
				}

				// currentScreen still holds the previous path here, because HideAllScreens does
				// not clear it. Leaving the store therefore reverts previewed items and hides the
				// store character and basketball.
				if(screenPath == "Menus/Store") {
					Playerboard.i.Show();
					CoinUI.i.Show();
				} else if(currentScreen == "Menus/Store"){
					StoreManager.i.RevertVisibleItems();
					StoreManager.i.SetCharacterVisibility(false);
					StoreManager.i.SetBasketballVisibility(false);
				}
				
				if(screenPath == "Menus/Settings") {
					BerpIn.BerpInTransform(screen.transform, 0.3f, 1.2f);
				}

				if(screenPath == "Menus/More Games") {
					BerpIn.ReverseBerpInChildren(screen.transform, 0.3f, 0.02f, 0.2f);
					UIManager.i.showArcadeMenu.Play();
				}
			}
			else {
				if(screen != null)
					screen.Hide();
			}
		}

		if(screenPath == "3D Menus/Main") {
			Utilityx.GetComponentsInChildrenFrom<UIButton>(CourtManager.i.RightBasket.gameObject)[0].Show();
		} else {
			Utilityx.GetComponentsInChildrenFrom<UIButton>(CourtManager.i.RightBasket.gameObject)[0].Hide();
		}

		currentScreen = screenPath;
	}

	private void SingleplayerPressed() {
		UIManager.i.PlaySound(UISound.MainButton);
		SetState(MenuState.Arcade);
	}
	
	private void MultiplayerPressed() {
		UIManager.i.PlaySound(UISound.MainButton);
		SetState(MenuState.Multiplayer);
	}

	/// <summary>
	/// Hides each menu screen and board at once; currentScreen is left unchanged.
	/// </summary>
	private void HideAllScreens() {
		UIScreen.Hide("3D Menus/Main");
		UIScreen.Hide("Menus/Arcade");
		UIScreen.Hide("Menus/Multiplayer");
		UIScreen.Hide("Menus/More Games");
		UIScreen.Hide("Menus/Hotspots");
		Scoreboard.i.Hide();
		Playerboard.i.Hide();
		TeamMatchScreen.i.Hide();
		MissionsScreen.i.Hide();
		StatsScreen.i.Hide();
		// The right basket's button belongs to the main menu.
		Utilityx.GetComponentsInChildrenFrom<UIButton>(CourtManager.i.RightBasket.gameObject)[0].Hide();
	}
	
	/// <summary>
	/// Presses while already in the store are ignored, so the store is not shown a second time.
	/// </summary>
	private void RosterPressed() {
		if(state != MenuState.Store) {
			UIManager.i.PlaySound(UISound.MainButton);
			SetState(MenuState.Store);
		}

	}

	/// <summary>
	/// SetState sets the roster state to Teams, and the assignment after it replaces that with rs
	/// before the store appears 1 s later. Inside the store the roster view switches at once.
	/// </summary>
	public void ShowStoreScreen(RosterState rs) {
		if(state != MenuState.Store) {
			SetState(MenuState.Store);
			Playerboard.i.showRosterState = rs;
		}else {
			Playerboard.i.ShowRosterUI(rs);
		}
	}

	private void ScoresPressed() {
		UIManager.i.PlaySound(UISound.MainButton);
		SetState(MenuState.Scores);	
	}
	
	private void TeamMatchPressed() {
		UIManager.i.PlaySound(UISound.MainButton);
		SetState(MenuState.TeamMatch);
	}

	private void HotspotsPressed() {
		UIManager.i.PlaySound(UISound.MainButton);
		SetState(MenuState.Hotspots);
	}
	
	/// <summary>
	/// A team match runs as the Arcade game type.
	/// </summary>
	public void PlayTeamMatchPressed() {
		UIManager.i.PlaySound(UISound.MainButton);
		HideAllScreens();
		LoadGameLevel(GameType.Arcade);
	}

	private void PlayHotspotsPressed() {
		UIManager.i.PlaySound(UISound.MainButton);
		HideAllScreens();
		LoadGameLevel(GameType.Hotspots);
	}

	/// <summary>
	/// When not signed in, the press only starts authentication; nothing continues afterwards, so
	/// the matchmaker opens on a later press.
	/// </summary>
	private void ShootoutPressed() {
		UIManager.i.PlaySound(UISound.MainButton);
		if(!PlayGameServices.isSignedIn()) {
			Debug.Log("authing");
			PlayGameServices.authenticate();
		} else {
			HideAllScreens();
			MultiplayerManager.i.ShowMatchmaker(GameType.ShootoutMP);
		}
	}
	
	/// <summary>
	/// Only the arcade menu is hidden here, not every screen.
	/// </summary>
	private void PracticePressed() {
		UIManager.i.PlaySound(UISound.MainButton);
		UIScreen.Hide("Menus/Arcade");
		LoadGameLevel(GameType.Practice);
	}
	
	private void SettingsPressed() {
		UIManager.i.PlaySound(UISound.MainButton);
		SetState(MenuState.Settings);
	}

	private void MoreInfoPressed() {
		UIManager.i.PlaySound(UISound.MainButton);
		AnalyticsManager.TrackScreen("More Games");
		SetState(MenuState.MoreGames);
	}
	private void DonePressed() {
		UIScreen.Hide("Menus/Settings");
		SetState(MenuState.Main);
	}
	
	private void MutePressed() {
		UIManager.i.PlaySound(UISound.MainButton);
	}

	public bool ShouldShowBackButton() {

		// The back button is hidden on Main, Scores, Settings and TeamMatch, during a delayed
		// screen show, and while a reward covers the title.
		return (state == MenuState.Store || state == MenuState.Arcade || state == MenuState.Multiplayer || state == MenuState.MoreGames || state == MenuState.Hotspots) && !panningBetweenScreens && !RewardScreen.i.Visible;

	}

	public void ResetMenu() {
		Debug.Log("reset menu");
		ShowMainMenu();
	}
	
	/// <summary>
	/// Returning early when already on Main keeps mainMenuShownEvent from firing again.
	/// </summary>
	public void ShowMainMenu() {
		if(state == MenuState.Main)
			return;
		SetState(MenuState.Main);
	}

	/// <summary>
	/// Hides the menus and loads the chosen game type once a multiplayer match begins.
	/// </summary>
	public void MultiplayerGameStart(GameType gt) {
		HideAllScreens();
		Debug.Log("TM Multiplayer game start");
		LoadGameLevel(gt);
	}
}
