/*
 * Counts down five seconds from its first Update, showing the rounded seconds left. It raises
 * timerExpiredEvent once, on reaching zero.
 */
using UnityEngine;

public class Timer : MonoBehaviour {
	public static event System.Action timerExpiredEvent;

	public GameObject body;
	public CCText text;

	private float timeLeft = 5.0f;

	private void Update () {
		if (timeLeft > 0) {
			timeLeft -= Time.deltaTime;
			// The "n0" format rounds to a whole number, so 4.6 shows as "5".
			text.Text = timeLeft.ToString ("n0");
			if (timeLeft <= 0) {
				if (timerExpiredEvent != null) {
					timerExpiredEvent ();
				}
			}
		}
	}
}
