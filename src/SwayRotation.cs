/*
 * Rocks the object about its local y axis around the rotation it had when enabled.
 */
using UnityEngine;

public class SwayRotation : MonoBehaviour {

	public float speed = 1.0f;
	private Vector3 eulerAngles;
	public float maxAngle = 10.0f;

	void OnEnable () {
		eulerAngles = transform.localRotation.eulerAngles;
	}

	void Update () {
		// The offset is sin(time × speed) × maxAngle, so with the defaults it swings between -10
		// and +10 degrees and reaches +10 when time × speed is π/2.
		transform.localRotation = Quaternion.Euler( eulerAngles.x, eulerAngles.y + Mathf.Sin(Time.timeSinceLevelLoad * speed) * maxAngle, eulerAngles.z);
	}
}
