using UnityEngine;

/// <summary>
/// A ball slot in the store: the ball shown, its id and the lock over it.
/// </summary>
public class FloatingBall : MonoBehaviour {
	public Ball ball;
	public int ballNum = -1;
	public Transform lockTransform;

	public void DisableSpinning() {
		if (ball == null) {
			return;
		}
		Spinner spinner = ball.GetComponent<Spinner>();
		if (spinner != null) {
			Destroy(spinner);
		}
		ball.transform.localRotation = Quaternion.identity;
	}

	public void Unlock() {
		lockTransform.GetComponent<Renderer>().enabled = false;
	}
}
