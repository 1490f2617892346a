/*
 * Drives the on-screen controls for the main player: a joystick and two context buttons. Update
 * resets the buttons' textures and enabled state every frame from who has the ball and the game
 * mode. Presses arrive through the OnPlayer methods, which turn them into pass, steal, taunt,
 * dunk, shoot or block. A shot's hold time is kept in timeBetweenHitAndRelease, zeroed at the jump
 * and read at release. Show and Hide move the panel between startPos and a spot yOffset below it,
 * and startPos is only captured in Start.
 */
using System.Collections;
using UnityEngine;

public class Controller : SingletonScript<Controller> {
	
	public Texture2D shootTexture;
	public Texture2D dunkTexture;
	public Texture2D blockTexture;
	public Texture2D passTexture;
	public Texture2D stealTexture;
	public Texture2D tauntTexture;
	
	public Joystick joystick;

	public UIControllerButton leftButton;
	public UIControllerButton rightButton;
    /// <summary>
    /// Spans the inspector scale of the right button up to 1.17 times it; the button grows toward
    /// the top end while a dunk is possible.
    /// </summary>
    private Rangef rightButtonScaleRange;
	
	public Player mainPlayer;
	
	private Vector3 startPos;
	private string lastShotSaying;
	
	private bool visible = false;
	private bool acceptsInput = true;

    /// <summary>
    /// Renderer.material returns a per-object instance, so texture swaps here affect only these two
    /// buttons.
    /// </summary>
    private Material leftButtonMat;
    private Material rightButtonMat;
	
	/// <summary>
	/// Seconds since the last shoot jump. It only grows while Update gets past its early returns,
	/// so it pauses while input is off or the controller is hidden.
	/// </summary>
	public float timeBetweenHitAndRelease;

	/// <summary>
	/// World units the panel sits below startPos while hidden.
	/// </summary>
	private float yOffset = 1.12f;

	#region Getter/setter methods
	
	public Player MainPlayer {
		get {
			return mainPlayer;
		}
		set {
			mainPlayer = value;
		}
	}
	
	public string LastShotSaying {
		get {
			return lastShotSaying;
		}
		set {
			lastShotSaying = value;
		}
	}
	
	public bool Visible {
		get {
			return visible;
		}
	}
	
	public bool AcceptsInput {
		get {
			return acceptsInput;
		}
		set {
			acceptsInput = value;
		}
	}
	
	#endregion
	
	void Awake() {
		visible = false;
		Utilityx.SetVisibility(transform, false);   
        // Example: an inspector scale x of 0.8 gives a range of 0.8 to 0.936.
        rightButtonScaleRange = new Rangef(
            rightButton.transform.localScale.x,
            rightButton.transform.localScale.x * 1.17f
        );

        leftButtonMat = leftButton.GetComponent<Renderer>().material;
        rightButtonMat = rightButton.GetComponent<Renderer>().material;
	}
	
	void Start() {
		// Recorded before the panel is moved below the screen; Show and Hide both position against
		// it.
		startPos = transform.position;
		
		// Move down below the screen if it's not visible yet
		transform.position = new Vector3(
			transform.position.x,
			startPos.y - yOffset,
			transform.position.z
		);		
	}
	
	void Update() {
	
		if (!acceptsInput) {
			return;
		}
		
		// Controller is hidden or main player not defined
		if (mainPlayer == null || !visible) {
			return;
		}
		
		// For rare cases where the controller is visible but main player is a computer player
		if (mainPlayer.computerControlled) {
			return;
		}
		
		// Normal behavior
		if (mainPlayer.HoldingBall != null || SingletonScript<PlayerManager>.i.TeamHasBall()) {
			if (leftButton.Visible) {
				
				// Is pass button (pass button is also taunt button)
				if (!SingletonScript<GameManager>.Exists() || !SingletonScript<GameManager>.i.ModeUsesTauntOnly()) {
					leftButtonMat.mainTexture = passTexture;
				
					// && binds tighter than ||, so this enables when the main player can pass, or
					// when a teammate exists and can pass.
					if (mainPlayer.CanPass() || mainPlayer.Teammate != null && mainPlayer.Teammate.CanPass()) {
						leftButton.Enable();
					}
					else {
						leftButton.Disable();
					}
				}
				else {
					if (!mainPlayer.CanPass()) {
						leftButton.Disable();
					}
				}
			}
			
			if (rightButton.Visible) {
				
				// Is dunk button
				bool canDunk = mainPlayer.CanDunk(false);
				// Lerp at 1 or 0 picks one end of the range. MoveTowards moves at most deltaTime
				// scale units per frame, so growing from 0.8 to 0.936 takes about 0.136 s.
				Vector3 scale = rightButtonScaleRange.Lerp(canDunk ? 1f : 0f) * Vector3.one;

                if (canDunk)
                {
                    rightButtonMat.mainTexture = dunkTexture;
                    rightButton.transform.localScale = Vector3.MoveTowards(rightButton.transform.localScale, scale, Time.deltaTime);
                }
                else
                {
                    rightButtonMat.mainTexture = shootTexture;
                    rightButton.transform.localScale = Vector3.MoveTowards(rightButton.transform.localScale, scale, Time.deltaTime);
                }
				
				// Is shoot button
				if (mainPlayer.CanShoot() || mainPlayer.IsShooting()) {
					rightButton.Enable();
				}
				else {
					rightButton.Disable();
				}
			}
		}
		else {
			// Defense side: the left button is always enabled, showing steal or taunt depending on
			// the mode.
			if (leftButton.Visible) {
			
				// Is steal button (taunt button, too)
				if (SingletonScript<GameManager>.Exists() && SingletonScript<GameManager>.i.ModeUsesSteal()) {
					leftButtonMat.mainTexture = stealTexture;
				}
				// Only taunt button
				else {
					leftButtonMat.mainTexture = tauntTexture;
				}
				
				leftButton.Enable();
			}

			// Outside block modes the right button is disabled on defense even when visible.
			if (rightButton.Visible && ShouldShowBlockButton()) {
			
				// Is block button
				rightButtonMat.mainTexture = blockTexture;
				rightButton.Enable();
			}
			else {
				rightButton.Disable();
			}
		}
		
		// If main player cannot control himself, then no buttons should be available
		if (mainPlayer.PlayerAgent.Locked) {
			if (leftButton) {
				leftButton.Disable();
			}
			if (rightButton) {
				rightButton.Disable();
			}
		}
		
		
		timeBetweenHitAndRelease += Time.deltaTime;
	}
	
	public void OnPlayerPass() {			
		
		if (!visible || !acceptsInput) {
			return;
		}
			
		// The pass comes from whoever holds the ball; if the main player does not hold it, the
		// teammate passes.
		if (SingletonScript<PlayerManager>.i.TeamHasBall()) {
			if (mainPlayer.HoldingBall) {
				mainPlayer.Pass();
			}
			else {
				mainPlayer.Teammate.Pass();
			}
		}
		else {
			
			// Steal
			if (SingletonScript<GameManager>.i.ModeUsesSteal()) {
				mainPlayer.Steal(false);
			}
			// Taunt
			else {
				mainPlayer.Taunt(-1, true);
			}
		}
	}
	
	public void OnPlayerShootJump() {
		
		if (!visible || !acceptsInput) {
			return;
		}

		// Cannot dunk or shoot, perform a block
		if (mainPlayer.CanDunk(false)) {
			mainPlayer.Dunk(-1);
		}
		else if (mainPlayer.CanShoot()) {
			mainPlayer.ShootJump(Vector3.zero);
			// Starts the hold timer that OnPlayerShootRelease reads.
			timeBetweenHitAndRelease = 0;
		}
		else if (mainPlayer.CanBlock()) {
			mainPlayer.Block(false);
		}
	}
	
	public void OnPlayerShootRelease() {
		
		// acceptsInput is not checked here, so a shot that was started before input was turned off
		// can still be released.
		if (!visible) {
			return;
		}
		
		// The hold time decides scoring and is passed to ShootRelease as an offset from
		// perfectShotTime; for example, holding 0.6 s with a perfect time of 0.5 passes 0.1.
		if (mainPlayer.HoldingBall != null && mainPlayer.IsJumpShooting()) { 
			bool willScore = mainPlayer.CalculateWillScore(timeBetweenHitAndRelease, Court.GetPlacement(mainPlayer));
			lastShotSaying = mainPlayer.CalculateWillScoreStr(timeBetweenHitAndRelease, Court.GetPlacement(mainPlayer));
			mainPlayer.ShootRelease(willScore, timeBetweenHitAndRelease - SingletonScript<AnimationManager>.i.perfectShotTime);
		}
	}
	
	public void OnPlayerDunk() {
		
		if (!visible || !acceptsInput) {
			return;
		}
		
		if (mainPlayer.CanDunk(false)) {
			mainPlayer.Dunk(-1);
		}
	}
	
	public void Show(bool immediately = false) {
		
		visible = true;
		// A slide-out still running (one started at pause) would hide the buttons after this.
		StopAllCoroutines();
		
		// The immediate path snaps to startPos and shows the parts with no slide.
		if (immediately) {
			transform.position = startPos;
			Utilityx.SetVisibility(joystick.transform, true);
			if (ShouldShowLeftButton()) {
				leftButton.Show();
			}
			rightButton.Show();
			joystick.Show();
		}
		// Show with movement
		else {
			StartCoroutine(ShowHelper());
		}
	}
	
	// For the tutorial, show only the joystick, not any buttons
	// as they become progressively revealed in the tutorial
	public void ShowJoystick() {
		// Sets visible so Update and the press handlers run, even though no buttons are shown.
		visible = true;
		transform.position = startPos;
		joystick.Show();
	}
	
	public void ShowRightButton() {
		rightButton.Show();
		SingletonScript<DunkBarUI>.i.Show();
	}
	
	public void Hide(bool immediately = false) {
		// Returns when already hidden, so repeated calls do not restart the slide.
		if (!visible) {
			return;
		}
		
		visible = false;
		
		if (immediately) {
			transform.position = new Vector3(
				startPos.x,
				startPos.y - yOffset,
				startPos.z
			);
			
			Utilityx.SetVisibility(joystick.transform, false);
			if (joystick) {
				joystick.Hide();
			}
			leftButton.Hide();
			rightButton.Hide();
		}
		else {
			StartCoroutine(HideHelper());
		}
	}
	
	// Show with movement
	private IEnumerator ShowHelper() {
		
		float timer = 0;
		float length = 0.4f;
		
		// Buttons appear at the start and rise with the panel over 0.4 s.
		if (ShouldShowLeftButton()) {
			leftButton.Show();
		}
		rightButton.Show();
		joystick.Show();
		
		while (timer < length) {
			transform.position = new Vector3(
				transform.position.x,
				Mathfx.Berp(
					startPos.y - yOffset,
					startPos.y,
					timer / length
				),
				transform.position.z
			);
			
			timer += Time.deltaTime;
			yield return null;
		}
		
		// Snaps to startPos exactly, since the last frame usually stops short of a fraction of 1.
		transform.position = startPos;
	}
	
	// Hide with movement
	private IEnumerator HideHelper() {
		
		float timer = 0;
		float length = 0.4f;
		
		// Buttons stay visible while the panel slides down and are hidden only once it arrives.
		while (timer < length) {
			transform.position = new Vector3(
				transform.position.x,
				Mathfx.Berp(
					startPos.y,
					startPos.y - yOffset,
					timer / length
				),
				transform.position.z
			);
			
			timer += Time.deltaTime;
			yield return null;
		}
		
		transform.position = new Vector3(
			startPos.x,
			startPos.y - yOffset,
			startPos.z
		);

		Utilityx.SetVisibility(joystick.transform, false);
		leftButton.Hide();
		rightButton.Hide();
		joystick.Hide();
	}
	
	bool ShouldShowLeftButton() {
		
		// Taunt button is always shown now
		return true;
	}
	
	/// <summary>
	/// The block button is shown only in arcade or practice games, and never when no GameManager
	/// exists.
	/// </summary>
	bool ShouldShowBlockButton() {
		
		// Only show the block button for certain modes
		return SingletonScript<GameManager>.Exists() &&
			(
				SingletonScript<GameManager>.i.ArcadeGame ||
				SingletonScript<GameManager>.i.PracticeGame
			);
	}
}
