/*
 * Shakes an object's local rotation with smooth noise whose strength decays each frame until the
 * component destroys itself. OnDisable restores the rotation recorded in Start.
 */
using UnityEngine;

public class Shake : MonoBehaviour {
	Quaternion startLocalRotation; 
	float magnitude; 
	float quellRate = 4;  
	float noiseSpeed = 5; 
	public float startShakeAmount; 
	Vector3 angularRange = new Vector3(5,5,5); 

	void OnDisable() {
		transform.localRotation = startLocalRotation; 
	}

	void Start () {
		startLocalRotation = transform.localRotation; 
		// Added rather than assigned, so a value already in magnitude is kept.
		magnitude += startShakeAmount; 
	}

	void LateUpdate () {
		// Easing toward -0.1 instead of 0 makes the value cross zero in finite time. For example,
		// with deltaTime 0.02 and quellRate 4 the factor is 0.08, so magnitude 1 becomes 0.912.
		magnitude = Mathf.Lerp(magnitude, -.1f, Time.deltaTime * quellRate); 
		if(magnitude < 0) {
			magnitude = 0; 
			Destroy(this); 
		}
		Vector3 randomVec = SmoothRandom.GetVector3(noiseSpeed); 
		randomVec -= new Vector3(.5f,.5f,.5f); 
		// Per axis, a noise value of 1 gives +5·magnitude degrees and 0 gives -5·magnitude.
		randomVec = Vector3.Scale(randomVec, angularRange * 2 * magnitude); 
		// Starts from the rest rotation every frame, so offsets never accumulate.
		transform.localRotation = startLocalRotation; 
		transform.Rotate(randomVec);
	}

	public static void ShakeChildren(Transform trans, float startShake) {
		foreach (Transform child in trans) {
			// Uses AddComponent with no activeness check, so repeated calls stack shakes on every
			// child.
			Shake shake = child.gameObject.AddComponent<Shake>(); 
			shake.startShakeAmount = startShake; 
		}
	}
}
