/*
 * Shows the intro screen. It authenticates with Play Game Services, forces landscape and pops the
 * logo in after a second. Once four seconds pass or input arrives, it fades to black and loads the
 * Hangar scene. Start, AnimateHelper and BerpInHelper run side by side and share only the
 * animating flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class IntroManager : MonoBehaviour {
	public Transform logoTrans;

	bool animating;
	
	void OnEnable() {
	}

	void OnDisable() {
	}
	
	void playerAuthenticated() {
	}
	
	void playerFailedToAuthenticate(string err) {
	}
	
	/// <summary>
	/// A portrait orientation is switched to landscape-left; landscape orientations are left as
	/// they are.
	/// </summary>
	void Awake() {
		PlayGameServices.authenticate();
		if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
	}
	
	IEnumerator Start () {
		PlayerPrefs.SetInt("FirstRunOfSession", 0);

		StartCoroutine(AnimateHelper());
		StartCoroutine(BerpInHelper());
		
		// animating stays true for AnimateHelper's 4 s, so any input cuts the wait short.
		while (animating && !Inputx.InputDown()) { yield return null; }
		
		// Wait briefly if the reward screen is showing
		if (SingletonScript<RewardScreen>.i.Visible) {
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.5f);
		
		// The scene loads only after the 1.5 s fade has finished.
		yield return SingletonScript<Fader>.i.FadeToBlack(1.5f);
		Application.LoadLevel("Hangar");
	}
	
	IEnumerator AnimateHelper() {
		float timer = 0;
		float length = 4.0f;

		animating = true;
		while (timer < length) {
			timer += Time.deltaTime;
			yield return null;
		}
		
		animating = false;
	}
	
	/// <summary>
	/// The logo stays hidden for one second, then is shown and scaled in by BerpIn with depth left
	/// unscaled.
	/// </summary>
	IEnumerator BerpInHelper() {
		Utilityx.SetVisibility(logoTrans, false);
		
		yield return new WaitForSeconds(1.0f);

		Utilityx.SetVisibility(logoTrans, true);
		BerpIn berpIn = BerpIn.BerpInTransform(logoTrans, 0.2f, 1.15f);
		berpIn.scaleZ = false;
	}
}
