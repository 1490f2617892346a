/*
 * A back button kept as one instance per scene. Update shows or hides it each frame to match
 * TitleManager.ShouldShowBackButton. Back leaves any connected multiplayer match and then returns
 * to the main menu.
 */
using UnityEngine;

public class BackButton : UIButton {
	
	private static BackButton s_Instance = null;
	public static BackButton i {
		get {
			// The scene search runs only while no enabled instance has registered. OnEnable and
			// OnDisable keep the cached reference in step, so disabling the button clears it.
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(BackButton)) as BackButton;
				
				if (s_Instance == null) {
					Debug.Log ("Error: There needs to be exactly one BackButton in the scene.");
				}
			}
			return s_Instance;
		}
	}
	private void OnDisable () {
		s_Instance = null;
	}
	
	private void OnEnable () {
		s_Instance = this;
	}
	
	private void Start () {
		raycastCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
	}

	private void Back () {
		UIManager.i.PlaySound(UISound.MainButton);

		if(MultiplayerManager.i.connected) {
			MultiplayerManager.i.LeaveMatch();
		}

		UIManager.i.backButtonCrumb.Play ();
		TitleManager.i.ShowMainMenu ();
	}

	private void Update () {
		if (TitleManager.i.ShouldShowBackButton() && !Visible) {
			Show ();
		}

		if (!TitleManager.i.ShouldShowBackButton() && Visible) {
			Hide ();
		}
	}
}
