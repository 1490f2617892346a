/*
 * A singleton tutorial dialog. ShowWithAutoHide shows it with a sound and a scale-in and sets
 * WaitingOnAction. ContinuePressed clears WaitingOnAction and also hides the dialog when auto-hide
 * was requested.
 */
using UnityEngine;

public class Tutorial : UIScreen {

	public CCText bodyText;
	public Transform dialogTransform;
	public AnimationCurve slideInCurve;

	private bool waitingOnAction;
	
	private bool autoHide;

	private static Tutorial s_Instance = null;
	public static Tutorial i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType (typeof(Tutorial)) as Tutorial;
				
				if (s_Instance == null) {
					Debug.Log ("Error: There needs to be exactly one Tutorial in the scene.");
				}
			}
			return s_Instance;
		}
	}
	public static bool Exists(){
		// Reads the cached field without searching the scene, so it is false until an instance is
		// enabled or found through i.
		return s_Instance != null;
	}
	private void OnDisable () {
		s_Instance = null;
	}

	private void OnEnable () {
		s_Instance = this;
	}

	public bool WaitingOnAction {
		get { return waitingOnAction;}
	}

	public void ShowWithAutoHide (bool shouldAutoHide = true) {
		Show ();
		UIManager.i.showDialog.Play ();

		// A new BerpIn is added on each show; it starts at 1.25 scale and runs for 0.4 seconds.
		BerpIn berp = dialogTransform.gameObject.AddComponent<BerpIn>();
		berp.startScale = 1.25f;
		berp.length = 0.4f;

		autoHide = shouldAutoHide;

		waitingOnAction = true;
	}

	public void SetText (string text) {
		bodyText.Text = text;
	}
	
	private void ContinuePressed () {
		waitingOnAction = false;
		UIManager.i.PlaySound(UISound.MainButton);

		if (autoHide) {
			Hide();
		}
	}
}
