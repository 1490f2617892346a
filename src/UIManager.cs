using UnityEngine;
using System.Collections;

/// <summary>
/// The in-game HUD (controls, header, pause button) and the UI's sounds. sounds holds one crumb
/// per UISound, in the enum's order.
/// </summary>
public class UIManager : SingletonScript<UIManager> {
	public AudioCrumb[] sounds;

	public AudioCrumb startGame;
	public AudioCrumb showMainMenu;
	public AudioCrumb showShop;
	public AudioCrumb showHUD;
	public AudioCrumb showDialog;
	public AudioCrumb showDialogSliding;
	public AudioCrumb showArcadeMenu;
	public AudioCrumb buyCrumb;
	public AudioCrumb backButtonCrumb;
	public AudioCrumb storeBuyCoins;
	public AudioCrumb storeSelectBall;
	public AudioCrumb storeSelectDunk;
	public AudioCrumb storeSelectShoe;
	public AudioCrumb storeSelectTeam;
	public AudioCrumb storeShowInfo;
	public AudioCrumb storeSwitchTeammate;
	public AudioSource countCoinsSource;

	public void PlaySound (UISound sound) {
		sounds[(int)sound].Play();
	}

	/// <summary>
	/// Clears the HUD's score, balls and dunk bar and takes the coin counter of the last end screen
	/// away; the first game of a session also starts hidden.
	/// </summary>
	public void NewGame (bool firstGame) {
		if (firstGame) {
			HideAll();
		}
		CoinUI.i.Hide();
		SingletonScript<HeaderUI>.i.Reset();
		SingletonScript<ScoreUI>.i.NewGame();
		BallsLeftUI.i.Reset();
		SingletonScript<DunkBarUI>.i.Reset();
	}

	public void ShowControls () {
		Controller.i.Show();
		ShowHeader();
		PauseButton.i.Show();
	}

	public void ShowHeader () {
		SingletonScript<HeaderUI>.i.Show();
	}

	public void HideAll () {
		Controller.i.Hide();
		SingletonScript<HeaderUI>.i.Hide();
		PauseButton.i.Hide();
	}

	/// <summary>
	/// Takes the HUD away, then fills the level bar with what the game earned and waits for the
	/// player to go on.
	/// </summary>
	public Coroutine EndGame () {
		return StartCoroutine(EndGameHelper());
	}

	IEnumerator EndGameHelper () {
		HideAll();
		yield return new WaitForSeconds(0.5f);
		yield return LevelingScreen.i.Show(SingletonScript<GameManager>.i.LevelForScore(SingletonScript<CourtManager>.i.OurScore()));
	}
}
