using UnityEngine;

/// <summary>
/// Shakes the camera's rotation by an amount that dies away; Add stacks more on. Only this
/// shake's own offset is taken back, in Update, before other scripts (the sway sets the
/// rotation outright) turn the camera, and it is put on again in LateUpdate.
/// </summary>
public class CameraShake : MonoBehaviour {
	float magnitude;
	float quellRate = 4;
	float noiseSpeed = 5;
	Vector3 angularRange = new Vector3(5,5,5);
	Quaternion lastOffset = Quaternion.identity;

	public void Add (float amount) {
		magnitude += amount;
	}

	void Update () {
		transform.localRotation = transform.localRotation * Quaternion.Inverse(lastOffset);
		lastOffset = Quaternion.identity;
	}

	void LateUpdate () {
		magnitude = Mathf.Max(0f, Mathf.Lerp(magnitude, -.1f, Time.deltaTime * quellRate));
		Vector3 randomVec = SmoothRandom.GetVector3(noiseSpeed) - new Vector3(.5f,.5f,.5f);
		Quaternion offset = Quaternion.Euler(Vector3.Scale(randomVec, angularRange * 2 * magnitude));
		transform.localRotation = transform.localRotation * offset;
		lastOffset = offset;
	}
}
