/*
 * Shows a paged rack of balls in the store. Show offsets the screen for the aspect ratio, forgets
 * the shown page and calls UpdateUI. UpdateUI spawns Ball instances into the fixed FloatingBall
 * slots and picks out the equipped one. Pressing a slot makes its ball spin and runs
 * UpdateButtonsUI, which switches between the unlock panel and the default screen and previews the
 * ball through StoreManager. Buying opens a two-button dialog whose first button calls
 * BuyDialogEvent by name to unlock the ball, charge for it and log the purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallsScreen : StoreScreen {  //displays the balls the player can purchase

	public Transform ballsGroupTransform;
	public FloatingBall selectedBall;
	public UIButton defaultScreen;

	private Vector3 startPos; 
	
	/// <summary>
	/// One entry per child of ballsGroupTransform, in child order; these slots are reused on every
	/// page.
	/// </summary>
	private List<FloatingBall> ballsList = new List<FloatingBall>();
	private List<Ball> spawnedBalls = new List<Ball>();
	
	/// <summary>
	/// Stays -1 until a page is built, so the first UpdateUI never hits the early return.
	/// </summary>
	private int visiblePage = -1;

	// Startup

	private void Start () {
		startPos = transform.position; 

		foreach (Transform ball in ballsGroupTransform) {
			ballsList.Add (ball.GetComponent<FloatingBall>());
		}
	}

	public FloatingBall CurrentBall () {
		//return the current ball 
		int id = SingletonScript<CharacterManager>.i.SelectedBallID; 

		// Compares against the ballNum values UpdateUI last wrote into the slots, so it returns
		// null when the equipped ball is not in any slot.
		foreach (FloatingBall ball in ballsList) {
			if (id == ball.ballNum) {
				return ball; 
			}

		}
		return null; 
	}

	// External

	public override void Show () {
		base.Show ();

		// Maps aspect 1.0 to an x offset of -1 and 2.0 to +1, clamped outside that range; 16:9
		// (about 1.78) gives roughly +0.55.
		Vector3 offset = new Vector3 (Mathf.Lerp (-1, 1, Mathf.InverseLerp (1.0f, 2.0f, Camera.main.aspect)), 0, 0); 
		transform.position = startPos + offset;
		
		// Without this reset, reopening on page 1 would skip the rebuild in UpdateUI.
		visiblePage = -1;
		selectedBall = CurrentBall ();
		// Nine balls per page, rounded up: 10 balls give 2 pages and 9 give 1.
		pageCount = Mathf.CeilToInt (SingletonScript<CharacterManager>.i.balls.Length/9f);
		UpdateUI (1);
	}

	public override void Hide () {
		base.Hide ();
		defaultScreen.Hide ();
		UnlockScreen.i.Hide ();
	}

	// Internal

	private void Clear () {
		foreach (Ball ball in spawnedBalls) {
			if (ball) {
				Destroy (ball.gameObject);
			}
		}
		
		spawnedBalls.Clear ();
	}

	private void UpdateUI (int currentPage) {
		if (currentPage == visiblePage) {
			return;
		}

		List<BallItem> visibleBalls = SingletonScript<CharacterManager>.i.VisibleBalls();
		int equippedBallID = SingletonScript<CharacterManager>.i.SelectedBallID;
		// Cleared so that a slot is only selected if the equipped ball lands on this page;
		// otherwise UpdateButtonsUI returns early.
		selectedBall = null;

		// Destroys the previous page's ball objects before new ones are spawned into the same
		// slots.
		Clear ();

		foreach (FloatingBall floatingBall in ballsList) {
			floatingBall.DisableSpinning();
		}

		// First list index on the page: page 2 starts at index 9.
		int index = (currentPage-1)*9;
		
		foreach (FloatingBall floatingBall in ballsList) {
			if (index < visibleBalls.Count) {
				Ball ball = SingletonScript<BallManager>.i.InstantiateBall (visibleBalls[index].id);
				
				floatingBall.ballNum = visibleBalls[index].id;
				floatingBall.gameObject.SetActive (true);
				floatingBall.gameObject.GetComponent<UIButton>().Show();
				ball.transform.parent = floatingBall.transform;
				ball.transform.localPosition = Vector3.zero;
				ball.transform.localScale = ball.transform.localScale*1.4f;
				ball.PutOnRack ();
				ball.StopTrail ();
				ball.transform.localRotation = Quaternion.identity;
				Utilityx.SetLayer (ball.transform, 30);
				spawnedBalls.Add (ball);
                floatingBall.ball = ball;
                // Uses lockMat once the player's level reaches the ball's required level, and
                // goldLockMat while it is still below.
                floatingBall.lockTransform.GetComponent<Renderer>().material = (SingletonScript<LevelingScreen>.i.CurrentLevel >= SingletonScript<CharacterManager>.i.BallForID(floatingBall.ballNum).level) ? SingletonScript<StoreManager>.i.lockMat : SingletonScript<StoreManager>.i.goldLockMat;
                Utilityx.SetVisibility(floatingBall.lockTransform, !SingletonScript<CharacterManager>.i.BallUnlocked(floatingBall.ballNum));

				// The equipped ball spins about the up axis at speed -100, the same spin
				// ItemPressed gives a tapped ball.
				if (floatingBall.ballNum == equippedBallID) {
					selectedBall = floatingBall;

					AbsoluteSpinner spinner = selectedBall.ball.gameObject.AddComponent<AbsoluteSpinner>();
					spinner.spinAxis = Vector3.up;
					spinner.speed = -100;
				}
			}else{
				// Slots past the end of the visible list are switched off, so the last page may
				// show fewer than nine.
				floatingBall.gameObject.SetActive (false);
			}
			
			index++;
		}
		
		UpdateButtonsUI ();
		visiblePage = currentPage;
	}

	private void UpdateButtonsUI () {
		
		if (selectedBall == null) {
			return;
		}
		
		if (!SingletonScript<CharacterManager>.i.BallUnlocked (selectedBall.ballNum)) {
			UnlockScreen.i.Show(SingletonScript<CharacterManager>.i.BallForID(selectedBall.ballNum).cost, SingletonScript<CharacterManager>.i.BallForID(selectedBall.ballNum).level);
			defaultScreen.Hide ();
		} else {
			UnlockScreen.i.Hide();
			defaultScreen.Show ();
		}

		// Refreshes the preview only when it shows no ball or a different ball.
		if (SingletonScript<StoreManager>.i.CustomizeBasketball == null || SingletonScript<StoreManager>.i.CustomizeBasketball.id != selectedBall.ballNum) {
			SingletonScript<StoreManager>.i.ViewBall (selectedBall.ballNum);
		}
	}

	private void ItemPressed (UIButton button) {

		// Removes the spinner from the previous choice, so only one ball spins at a time.
		if (selectedBall != null && selectedBall.ball != null) {
			Destroy (selectedBall.ball.GetComponent<AbsoluteSpinner>());
		}

		UIManager.i.PlaySound(UISound.MainButton);
		UIManager.i.storeSelectBall.Play();

		selectedBall = button.GetComponent<FloatingBall> ();

		if (selectedBall.ball != null) {
			AbsoluteSpinner spinner = selectedBall.ball.gameObject.AddComponent<AbsoluteSpinner>();
			spinner.spinAxis = Vector3.up;
			spinner.speed = -100;
		}

		UpdateButtonsUI ();
	}

	private void BuyPressed (UIButton button) {
		int cost = SingletonScript<CharacterManager>.i.BallForID(selectedBall.ballNum).cost;

		// The confirm dialog appears only when the player has enough coins; otherwise StoreManager
		// shows its not-enough-coins dialog.
		if (cost <= SingletonScript<CurrencyManager>.i.Amount) {
			Dialog dialog = SingletonScript<DialogManager>.i.ShowTwoButtonDialog("Get Ball", "Would you like to unlock this ball for " + cost.ToString ("n0") + " coins?", "Unlock Ball", "No Thanks");
			SingletonScript<UIManager>.i.showDialogSliding.Play ();
			// The events are bound by method name, so these strings must stay in step with
			// BuyDialogEvent and CloseDialogEvent.
			dialog.SetEvent ("Button 1", gameObject, "BuyDialogEvent");
			dialog.SetEvent ("Cancel Button", gameObject, "CloseDialogEvent");
		} else {
			SingletonScript<StoreManager>.i.ShowNotEnoughCoinsDialog("balls", cost);
		}
	}

	private void BuyDialogEvent (Dialog d) {
		// The cost is read again here because it is only paid once the dialog is confirmed.
		int cost = SingletonScript<CharacterManager>.i.BallForID(selectedBall.ballNum).cost;

		d.Close ();
		selectedBall.Unlock ();
		SingletonScript<CharacterManager>.i.UnlockBall(selectedBall.ballNum);
		SingletonScript<CurrencyManager>.i.Spend (cost);

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// For example, ball 12 is logged as "Ball12".
		parameters["Object"] = "Ball" + selectedBall.ballNum.ToString();
		
		AnalyticsManager.TrackEvent ("Buy Ball", parameters);

		SingletonScript<StoreManager>.i.ViewBall (selectedBall.ballNum);

		UnlockScreen.i.Hide ();
		
		UIManager.i.buyCrumb.Play ();
	}
	
	private void CloseDialogEvent (Dialog d) {
		UIManager.i.PlaySound(UISound.MainButton);
		d.Close ();
	}
}
