/*
 * Runs a dunk-timing bar under the main player during a dunk. The shootEvent subscription calls
 * Show, which starts ControlHelper and MoveHelper. MoveHelper ping-pongs the bar between the
 * bottom and top markers. ControlHelper waits for a press and calls Release, which turns the bar's
 * distance from the target into the shot result, sends that result in multiplayer, and hides. A
 * non-null shootingPlayer marks a run in progress until HideHelper clears it.
 */
using UnityEngine;
using System.Collections;

// Interactive dunk bar icon that follows
// the dunking player around
public class FloatingDunkBar : SingletonScript<FloatingDunkBar> {
	
	/// <summary>
	/// Multiplier on the MoveHelper timer; Show picks it per dunk.
	/// </summary>
	public Rangef barMovementSpeedRange = new Rangef(2f, 3.2f);
	
	public Transform barTransform;
	public Transform bottomTransform;
	public Transform topTransform;
	
	public Transform targetBarTransform;
	public AudioClip[] stopClips;

	private float shotTime;
	private bool visible;
	
	/// <summary>
	/// While set, Show ignores calls and LateUpdate tracks this player; it is cleared only at the
	/// end of HideHelper.
	/// </summary>
	private Player shootingPlayer;
	private float barMovementSpeed;
	
	/// <summary>
	/// Paired with OnEnable so a disabled bar receives no shoot events.
	/// </summary>
	void OnDisable() {
		CourtManager.shootEvent -= shootEvent;
	}
	
	void OnEnable() {
		CourtManager.shootEvent += shootEvent;
	}
	
	void Awake() {
		Utilityx.SetVisibility(transform, false);
	}

	void LateUpdate() {
		
		if (shootingPlayer == null) {
			return;
		}
		
		// Follows the hips 5.7 units lower; the camera-right term is multiplied by zero and adds
		// nothing.
		transform.position =
			shootingPlayer.HipsPosition() +
			Camera.main.transform.right * 0.0f +
			Vector3.up * -5.7f;
		
	}

	public void Show(Player player) {
		
		if (shootingPlayer != null) {
			return;
		}
		
		shootingPlayer = player;
		barMovementSpeed = barMovementSpeedRange.random;
		
		// Tutorial, slow movement
		if (SingletonScript<GameManager>.i.TutorialGame) {
			barMovementSpeed = barMovementSpeedRange.min;
		}
		else if (SingletonScript<GameManager>.i.HotspotsGame) {
			// The fraction is RoundNumber / 12 clamped to 0..1: 0.5 at round 6, and the top speed
			// from round 12 on.
			barMovementSpeed = barMovementSpeedRange.Lerp(Mathf.Clamp01(SingletonScript<HotspotsGameManager>.i.RoundNumber / 12f));
		}
		else if (SingletonScript<GameManager>.i.AroundTheWorldGame || SingletonScript<GameManager>.i.ShootoutGame) {
			// These modes draw only from the upper half of the range.
			barMovementSpeed = Random.Range(barMovementSpeedRange.center, barMovementSpeedRange.max);
		}
		
		transform.position =
			shootingPlayer.HipsPosition() +
			Camera.main.transform.right * 0.0f +
			Vector3.up * -5.7f;
		
		barTransform.position = bottomTransform.position;
		
		Utilityx.SetVisibility(transform, true);
		
		StartCoroutine("ControlHelper");
		
		StopCoroutine("MoveHelper");
		StartCoroutine("MoveHelper");
		visible = true;
	}

	IEnumerator ControlHelper() {
		
		// Wait for space char up to happen
		// This fixes the game starting the dunk bar
		// if the space char is pushed and held
		while (Input.GetKeyDown(KeyCode.Space) || 
				Inputx.InputDownCount() > 0 && 
				Inputx.InputDownNotInRect(new Rect(0f, 0f, Screen.width * 0.4f, Screen.height * 0.4f))) {
			yield return null;
		}
		
		float timer = 0;
		float length = 2.6f;
		
		// A press is a touch outside a rect covering 40% of the screen width and height from the
		// origin, or Space. Without a press within 2.6 s, Release(true) forces a miss.
		while (timer < length) {
			
			if (Inputx.InputDownCount() >= 1 && 
					Inputx.InputDownNotInRect(new Rect(0f, 0f, Screen.width * 0.4f, Screen.height * 0.4f))
					|| Input.GetKeyDown (KeyCode.Space)) {
				Release(false);
				StopCoroutine("MoveHelper");
				yield break;
			}
			
			timer += Utilityx.DeltaTime();
			yield return null;
		}
		
		Debug.Log("done2");
		
		Release(true);
	}
	
	IEnumerator MoveHelper() {
		
		float timer = 0;
		
		while (true) {
			
			barTransform.position = Vector3.Lerp(
				bottomTransform.position,
				topTransform.position,
				Mathfx.PingPong(
					0,
					1,
					timer
				)
			);
			
			// The speed scales time, so a faster bar runs through its cycle sooner.
			timer += Utilityx.DeltaTime() * barMovementSpeed;
			
			yield return null;
		}
	}
	
	// Send results to shooting player
	private void Release(bool forceLose) {
		
		if (shootingPlayer == null || shootingPlayer.HoldingBall == null) {
			Debug.Log("FloatingDunkBar Release Error: we're not shooting!");
			// The dunk ended first (the press was held): the bar still goes, so the next dunk gets one.
			StopCoroutine("MoveHelper");
			Hide(false);
			return;
		}
		
		SingletonScript<AudioManager>.i.PlayClipAtPosition(
			stopClips[Random.Range(0, stopClips.Length)],
			transform.position,
			1f,
			Random.Range(0.9f, 1f)
		);
		
		if (forceLose) {
			shootingPlayer.HoldingBall.SetShotWillScore(false);
		}
		else {
			// Measure distance between the bar and target
			bool willScore = Mathf.Abs(barTransform.position.x - targetBarTransform.position.x) < 1f;
			shootingPlayer.HoldingBall.SetShotWillScore(willScore);
			
			if (SingletonScript<MultiplayerGameManager>.i.multiplayerGame && shootingPlayer.ManageNetworkPlayer()) {
				// Send dunk bar result to other players
				ByteStream bstream = new ByteStream();
				bstream.Serialize((int)PacketType.DUNK_RELEASE);
				bstream.Serialize(NetworkTime.Time());
				bstream.Serialize(shootingPlayer.PlayerNum);
				bstream.Serialize(willScore ? 1 : 0);
				MultiplayerManager.SendPacket(bstream.Bytes, true);
			}
		}
		
		
		StopCoroutine("ControlHelper");
		StopCoroutine("MoveHelper");
		Hide(false);
	}
	
	public void Hide(bool immediately = false) {
		if (immediately) {
			Utilityx.SetVisibility(transform, false);
		}
		else {
			StartCoroutine(HideHelper());
		}
	}

	IEnumerator HideHelper() {
		
		BerpOut.BerpOutTransform(
			transform,
			1.2f,
			1.5f
		);
		
		FadeOut.FadeOutChildren(
			transform,
			0.4f,
			0f
		);
		
		// Waits 0.42 s so the 0.4 s fade finishes first; a dunk that starts during this wait is
		// ignored because shootingPlayer is still set.
		float timer = 0f;
		float length = 0.42f;
		while (timer < length) {
			timer += Utilityx.DeltaTime();
			yield return null;
		}
		shootingPlayer = null;
		Utilityx.SetVisibility(transform, false);
		visible = false;
	}
	
	private void shootEvent(Player player, Ball ball, ShotType shotType) {
		
		// Only dunks by the main player open the bar.
		if (shotType != ShotType.Dunk) {
			return;
		}
		
		// Only show the dunk bar for the main player
		if (player != SingletonScript<PlayerManager>.i.MainPlayer) {
			return;
		}
		
		Show(player);
	}
}
