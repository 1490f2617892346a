using UnityEngine;
using System.Collections;

// Interactive power bar icon that follows the juking
// player around
public class FloatingPowerBar : SingletonScript<FloatingPowerBar> {

	public float limitOffset;

	public Transform barTransform;
	public Transform bottomTransform;
	public Transform topTransform;

	private float shotTime;
	private Player shootingPlayer;

	void Awake() {
		Utilityx.SetVisibility(transform, false);
	}
	
	void Update() {
		
		if (shootingPlayer == null) {
			return;
		}
		
		// 3.5 units toward the camera's left and 2.3 up from the hips.
		transform.position =
			shootingPlayer.HipsPosition() +
				Camera.main.transform.right * -3.5f +
				Vector3.up * 2.3f;
	}
	
	/// <summary>
	/// Visual only; the shot is not affected. Ignored while shootingPlayer is set, until Hide
	/// clears it.
	/// </summary>
	public void Show(Player player) {
		
		if (shootingPlayer != null) {
			return;
		}
		
		shootingPlayer = player;
		
		transform.position =
			shootingPlayer.HipsPosition() +
				Camera.main.transform.right * -3.5f +
					Vector3.up * 2.3f;
		
		barTransform.position = bottomTransform.position;
		
		Utilityx.SetVisibility(transform, true);
		
		// Ball automatically launches with a hold time of what is specified.
		// Here, we just move the bar around to give a visual indication

		StopCoroutine("MoveHelper");
		StartCoroutine("MoveHelper");
	}

	IEnumerator MoveHelper() {
		
		float timer = 0;
		float length = 0.85f;
		
		while (timer < length) {
			
			barTransform.position = Vector3.Lerp(
				bottomTransform.position,
				topTransform.position,
				timer / length
			);
			
			// Scaled time, as the shot's hold is timed, so at 0.5 the 0.85 s climb takes 1.7 s.
			timer += Time.deltaTime;
			yield return null;
		}
	}
	
	public void Release() {
		
		if (shootingPlayer == null) {
			Debug.Log("FloatingPowerBar Release Error: we're not shooting!");
			return;
		}
		
		StopCoroutine("MoveHelper");
		// Invoke can only call methods without parameters, which is why the private wrapper below
		// exists.
		Invoke("Hide", 1f);
	}
	
	private void Hide() {
		Hide(false);
	}

	/// <summary>
	/// The immediate path hides the renderers and ends the shot at once; HideHelper does so after its fade.
	/// </summary>
	public void Hide(bool immediately = false) {
		if (immediately) {
			Utilityx.SetVisibility(transform, false);
			shootingPlayer = null;
		}
		else {
			StartCoroutine(HideHelper());
		}
	}

	IEnumerator HideHelper() {
		
		FadeOut.FadeOutChildren(
			transform,
			0.2f,
			0f
		);
		
		yield return new WaitForSeconds(0.2f);
		
		shootingPlayer = null;
		Utilityx.SetVisibility(transform, false);
	}
}
