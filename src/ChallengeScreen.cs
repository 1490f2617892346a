/*
 * A singleton screen for choosing how to start a match of a stored GameType. Show(GameType)
 * remembers the type and slides the screen in. The local-game button hides the screen and asks
 * TitleManager to load that game's level. The other buttons play the button sound and hide the
 * screen.
 */
using UnityEngine;

public class ChallengeScreen : UIScreen {  //screen for selecting the other player
	
	private static ChallengeScreen s_Instance = null;
	public static ChallengeScreen i {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(ChallengeScreen)) as ChallengeScreen;
				
				if (s_Instance == null) {
					Debug.Log ("Error: There needs to be exactly one ChallengeScreen in the scene.");
				}
			}
			return s_Instance;
		}
	}
	
	private GameType targetGameType;
	
	public override void Awake () {
		base.Awake ();
	}
	
	// Lifecycle
	
	private void OnEnable () {
		s_Instance = this;
	}
	
	private void OnDisable () {
		s_Instance = null;
	}
	
	// External

	public void Show (GameType gameType) { //stores the game type and shows the screen
		targetGameType = gameType;
		Show ();
	}

	public override void Show () { //displays the game screen
		base.Show ();
		
		// Slides in from 0.6 units to the right when a TitleManager is in the scene, and from 0.6
		// units to the left otherwise.
		if(FindObjectOfType (typeof (TitleManager))){
			SlideInScreen slideIn = Utilityx.ReplaceComponent<SlideInScreen>(gameObject);
			slideIn.length = 0.4f;
			slideIn.startOffset = Vector3.right * 0.6f;
		} else {
			SlideInScreen slideIn = Utilityx.ReplaceComponent<SlideInScreen>(gameObject);
			slideIn.length = 0.4f;
			slideIn.startOffset = Vector3.right * -0.6f;
			
		}
	}

	public override void Hide () { //hides the screen
		base.Hide ();
	}
	
	// Internal
	private void LocalGamePressed () {// Quick match
		UIManager.i.PlaySound(UISound.MainButton);
		Hide ();
		// Uses whatever Show(GameType) stored last, or the enum's zero value if it never ran.
		TitleManager.i.LoadGameLevel(targetGameType);
	}
	
	private void FacebookPressed () {
		UIManager.i.PlaySound(UISound.MainButton);
		Hide ();
	}
	
	private void GameCenterPressed () {
		UIManager.i.PlaySound(UISound.MainButton);
		Hide ();
	}
	
	private void RandomPressed () {
		UIManager.i.PlaySound(UISound.MainButton);
		GameCenterPressed ();
	}
}
