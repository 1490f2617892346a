/*
 * Runs the tutorial as one coroutine of steps: move, grab a ball, shoot until the dunk bar fills,
 * then dunk. Each step is gated by prompts and by player state. Score and miss events from
 * CourtManager feed the counters those steps poll: straightMisses for re-prompting, hasDunked to
 * end the dunk loop and shotsTaken for analytics. Completion is stored under "FinishedTutorial",
 * read back in Awake, and TitleManager reads FinishedTutorial to decide whether to load the
 * tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TutorialManager : SingletonScript<TutorialManager> {

	private bool hasDunked;
	private int shotsMade;
	private int shotsTaken;
	/// <summary>
	/// False through the shooting step, and true from the moment the dunk prompt has been read.
	/// </summary>
	private bool canDunk = false;
	private bool finishedTutorial = false;
	private bool isActive = false;
	/// <summary>
	/// Reset by every made shot; at 4 the shooting prompt is shown again.
	/// </summary>
	private int straightMisses = 0;

	public bool CanDunk {
		get {
			return canDunk;
		}
	}

	public bool FinishedTutorial {
		get {
			return finishedTutorial;
		}
	}

	public bool IsActive {
		get {
			return isActive;
		}
	}

	/// <summary>
	/// Score and miss events drive the step conditions. A quit, a retry or a title launch cancels a
	/// running tutorial.
	/// </summary>
	void OnEnable() {
		TitleManager.titleLaunchedEvent += titleLaunchedEvent;
		GameManager.endGameEvent += endGameEvent;
		CourtManager.scoreEvent += scoreEvent;
		CourtManager.missEvent += missEvent;
	}

	void OnDisable() {
		TitleManager.titleLaunchedEvent -= titleLaunchedEvent;
		GameManager.endGameEvent -= endGameEvent;
		CourtManager.scoreEvent -= scoreEvent;
		CourtManager.missEvent -= missEvent;
	}

	void Awake() {
		// A missing key reads as 0, so a new install starts unfinished.
		finishedTutorial = PlayerPrefs.GetInt("FinishedTutorial", 0) == 1;
	}

	/// <summary>
	/// Resets the counters and puts the camera on MainPlayer before the steps start; straightMisses
	/// and canDunk are reset inside the coroutine.
	/// </summary>
	public void RunTutorial() {
		hasDunked = false;
		shotsMade = 0;
		shotsTaken = 0;
		isActive = true;
		MusicManager.i.StopMusic();
		GameCamera.i.NewGame(false);
		GameCamera.i.FollowingPlayer = PlayerManager.i.MainPlayer;
		GameCamera.i.SetState(GameCamera.State.FollowingPlayer, true);
		StartCoroutine(TutorialHelper());
	}

	IEnumerator TutorialHelper() {
		Fader.i.Hide();
		yield return Swiper.i.SwipeFromBlack();
		canDunk = false;
		// Steps begin only after the court reports GameOn and one more second has passed.
		while(!CourtManager.i.GameOn) {
			yield return null;
		}
		
		yield return new WaitForSeconds(1.0f);
		
		Controller.i.ShowJoystick();

		Dictionary<string, string> startParameters = new Dictionary<string, string>();
		startParameters["HasFinished"] = "HasFinished" + finishedTutorial.ToString();
		AnalyticsManager.TrackEvent("Start Tutorial", startParameters);
		
		// The pause button appears only when the tutorial is replayed after being finished.
		if(finishedTutorial)
			PauseButton.i.Show();
		
		yield return new WaitForSeconds(0.5f);
		Tutorial.i.SetText("Use the analog stick to move your character around the gym.");
		Tutorial.i.ShowWithAutoHide(true);
		while(Tutorial.i.WaitingOnAction) {
			yield return null;

		}
		// Gives 10 s of free movement after the first prompt closes before the rack fills.
		yield return new WaitForSeconds(10);
		
		BallRacks.i.tutorialRack.Fill(-1);
		Controller.i.ShowRightButton();
		
		Tutorial.i.SetText("Grab a basketball from that ball rack.");
		Tutorial.i.ShowWithAutoHide(true);
		while(Tutorial.i.WaitingOnAction) {
			yield return null;
		}
		
		while(PlayerManager.i.MainPlayer.HoldingBall == null) {
			yield return null;
		}
		
		yield return new WaitForSeconds(0.2f);
		
		Tutorial.i.SetText("Shoot by holding and releasing the shoot button near the top of your jump.");
		Tutorial.i.ShowWithAutoHide(true);
		straightMisses = 0;
		// Loops until DunkPower reaches 1. It refills the tutorial rack whenever it is empty and
		// repeats the prompt after 4 misses in a row, for example miss, miss, make, miss counts
		// only 1.
		while(PlayerManager.i.MainPlayer.DunkPower < 1) {
			if(straightMisses == 4) {
				Tutorial.i.SetText("Shoot by holding and releasing the shoot button near the top of your jump.");
				Tutorial.i.ShowWithAutoHide(true);
				straightMisses = 0;
			}
			if(BallRacks.i.tutorialRack.VisibleBalls == 0) {
				BallRacks.i.tutorialRack.Fill(-1);
			}
			yield return null;
		}
		
		yield return new WaitForSeconds(1.0f);

		Dictionary<string, string> shootingParameters = new Dictionary<string, string>();
		shootingParameters["ShotsTaken"] = shotsTaken.ToString();
		shootingParameters["HasFinished"] = "HasFinished" + finishedTutorial.ToString();
		AnalyticsManager.TrackEvent("Tutorial Shooting", shootingParameters);
		shotsTaken = 0;
		
		Tutorial.i.SetText("Great! Now that the dunk bar is full, run towards the basket and press shoot!");
		Tutorial.i.ShowWithAutoHide(true);
		while(Tutorial.i.WaitingOnAction) {
			yield return null;
		}
		
		canDunk = true;
		// Each attempt waits for a dunk to start and end. Without a Dunk score it waits 3.2 s,
		// adds 1 to dunk power and prompts again.
		while(!hasDunked) {
			DunkRunway.i.Show();
			while(!PlayerManager.i.MainPlayer.IsDunking()) {
				yield return null;
			}
			
			while(PlayerManager.i.MainPlayer.IsDunking()) {
				yield return null;
			}
			
			if(!hasDunked) {
				yield return new WaitForSeconds(3.2f);
				PlayerManager.i.MainPlayer.IncreaseDunkPower(1);
				Tutorial.i.SetText("Try again. Stop the dunk bar in the middle by tapping.");
				Tutorial.i.ShowWithAutoHide(true);
				while(Tutorial.i.WaitingOnAction) {
					yield return null;
				}
			}
			
			yield return null;
		}

		Dictionary<string, string> dunkingParameters = new Dictionary<string, string>();
		dunkingParameters["ShotsTaken"] = shotsTaken.ToString();
		dunkingParameters["HasFinished"] = "HasFinished" + finishedTutorial.ToString();
		AnalyticsManager.TrackEvent("Tutorial Dunking", dunkingParameters);
		shotsTaken = 0;
		
		yield return new WaitForSeconds(5.0f);
		// The reward and shoes prompt appear only the first time; a replay goes straight to the
		// finish.
		if(!TutorialManager.i.FinishedTutorial) {
			Tutorial.i.SetText("Incredible! You just might have what it takes.");
			Tutorial.i.ShowWithAutoHide(true);
			while(Tutorial.i.WaitingOnAction) {
				yield return null;
			}
			
			UIManager.i.HideAll();
			
			CoinUI.i.Show();
			yield return RewardScreen.i.Show();
			CoinUI.i.Hide();
			
			Tutorial.i.SetText("Nice shoes! You can wear them to improve your skills.");
			Tutorial.i.ShowWithAutoHide(true);
			while(Tutorial.i.WaitingOnAction) {
				yield return null;
			}
			
		}

		Dictionary<string, string> finishParameters = new Dictionary<string, string>();
		finishParameters["HasFinished"] = "HasFinished" + finishedTutorial.ToString();
		AnalyticsManager.TrackEvent("Finish Tutorial", finishParameters);
		// Completion is saved before Quit, so the next title start skips the tutorial.
		PlayerPrefs.SetInt("FinishedTutorial", 1);
		finishedTutorial = true;
		isActive = false;
		GameManager.i.Quit();
	}

	/**
	 * Event handlers
	 */
	private void scoreEvent(Player player, Ball ball, int points, ShotType shotType) {
		// A make breaks the miss streak; a score of ShotType.Dunk ends the dunk loop.
		straightMisses = 0;
		shotsMade++;
		shotsTaken++;
		if(shotType == ShotType.Dunk) {
			hasDunked = true;
		}
	}
	
	private void missEvent(Player player, Ball ball, int points, ShotType shotType) {
		straightMisses++;
		shotsTaken++;
	}

	private void endGameEvent(EndGameType endGameType) {
		// The title launches only after the quit's swipe and scene load, too late for a step due
		// before then. A retry starts the tutorial again.
		if(endGameType == EndGameType.Quit || endGameType == EndGameType.Reset) {
			titleLaunchedEvent();
		}
	}

	private void titleLaunchedEvent() {
		// A title launch during the tutorial stops every step coroutine, takes its dialog down and
		// leaves FinishedTutorial unchanged.
		if(isActive) {
			StopAllCoroutines();
			isActive = false;
			Tutorial.i.Hide();
		}
	}
}
