/*
 * Runs the in-game header. Show brings up the score, clock, dunk bar, POW and pause pieces that
 * the mode uses and slides the header down into place. The immediate Hide removes the pieces,
 * while the non-immediate Hide only slides the header up. Start records the resting position and
 * hides at once. Reset hides and resets the pieces for a new game.
 */
using System.Collections;
using UnityEngine;

public class HeaderUI : SingletonScript<HeaderUI> {

	/// <summary>
	/// Resting local position; the hidden spot is 0.75 units above it.
	/// </summary>
	private Vector3 startLocalPos;
	private bool visible;	
	public bool Visible {
		get {
			return visible;
		}
	}

	void Start() {
		startLocalPos = transform.localPosition;
		Hide(true);
	}
	
	public void Show(bool immediately = false) {
		
		SingletonScript<UIManager>.i.showHUD.Play();
		
		// Label UIs
		if (SingletonScript<GameManager>.i.ModeUsesScore()) {
			SingletonScript<ScoreUI>.i.Show();
		}
		
		if (SingletonScript<GameManager>.i.ModeUsesClock()) {
			SingletonScript<ClockUI>.i.Show();
		}
		
		// The balls-left label is hidden on every Show.
		BallsLeftUI.i.Hide();
		
		// Dunk bar UIs
		if (SingletonScript<GameManager>.i.ModeUsesDunkBar()) {
			SingletonScript<DunkBarUI>.i.Show();
		}
		
		SingletonScript<POWManager>.i.Show();
		
		// Not in a tutorial, or finished tutorial, so pause button is enabled
		if (!SingletonScript<GameManager>.i.TutorialGame || SingletonScript<TutorialManager>.i.FinishedTutorial) {
			PauseButton.i.Show();
		}
		
		// A hide still sliding up would carry the shown header off again.
		StopAllCoroutines();
		
		// With movement
		if (!immediately) {
			StartCoroutine(ShowHelper());
		}
		// Without movement
		else {
			transform.localPosition = startLocalPos;
		}
		
		visible = true;
	}
	
	public void Reset() {		
		Hide(true);
		
		SingletonScript<DunkBarUI>.i.Reset();
		SingletonScript<ScoreUI>.i.NewGame();
		SingletonScript<POWManager>.i.Reset();
		BallsLeftUI.i.Reset();
	}
	
	/// <summary>
	/// The non-immediate path moves only the header and leaves the pieces shown; visible turns
	/// false at once on both paths.
	/// </summary>
	public void Hide(bool immediately = false) {
		if (immediately) {
			SingletonScript<ScoreUI>.i.Hide();
			SingletonScript<ClockUI>.i.Hide();
			SingletonScript<PowerupUI>.i.Hide(true);
			SingletonScript<ChainUI>.i.Hide(true);
			SingletonScript<DunkBarUI>.i.Hide();
			BallsLeftUI.i.Hide();
			SingletonScript<POWManager>.i.Hide();
		}
		else {
			StartCoroutine(HideHelper());
		}
		visible = false;
	}
	
	// Hide everything unless the dunk bar needs to stay
	public void HideExceptDunkBar() {
			// Leaves the dunk bar and the header position as they are, and does not change
			// visible.
			SingletonScript<ScoreUI>.i.Hide();
			SingletonScript<ClockUI>.i.Hide();
			SingletonScript<PowerupUI>.i.Hide(true);
			SingletonScript<ChainUI>.i.Hide(true);
			BallsLeftUI.i.Hide();
			SingletonScript<POWManager>.i.Hide();
	}
	
	// Show with movement
	private IEnumerator ShowHelper() {
		
		float timer = 0;
		float length = 0.5f;
		
		while (timer < length) {
			// The offset moves from 0.75 to 0 over 0.5 s, then the final line snaps to rest.
			transform.localPosition = startLocalPos + new Vector3(0f,
				Mathfx.Berp(
					0.75f,
					0f,
					timer / length
				),
				0f
			);
			
			timer += Time.deltaTime;
			yield return null;
		}
		
		transform.localPosition = startLocalPos;
	}
	
	// Hide with movement
	private IEnumerator HideHelper() {

		float timer = 0;
		float length = 0.5f;
		
		while (timer < length) {
			transform.localPosition = startLocalPos + new Vector3(0f,
				Mathfx.Berp(
					0f,
					0.75f,
					timer / length
				),
				0f
			);
			
			timer += Time.deltaTime;
			yield return null;
		}
		
		// Ends 0.75 units above the resting position.
		transform.localPosition = startLocalPos + new Vector3(0f, 0.75f, 0f);
	}
}
