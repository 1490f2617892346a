/*
 * Yaws the object within ±maxTilt degrees from the device's sideways acceleration, easing toward
 * the target each frame.
 */
using UnityEngine;
using System.Collections;

public class CameraAcceleratedTilt : MonoBehaviour 
{
	public float maxTilt = 6.0f;
	private bool tilting = false;

	private void OnEnable()
	{
		if (tilting) { return; }
		StartCoroutine(TiltHelper());
	}

	private void OnDisable()
	{
		if (!tilting) { return; }
		StopAllCoroutines();
		transform.localRotation = Quaternion.identity;
		tilting = false;
	}

	private IEnumerator TiltHelper()
	{
		tilting = true;
		while (true) {
			// InverseLerp clamps, so x of 0.5 gives 3 degrees with maxTilt 6, and values beyond ±1
			// stay at the limit.
			Quaternion newRot = Quaternion.Euler(0.0f, Mathf.Lerp(-maxTilt, maxTilt, Mathf.InverseLerp(-1.0f, 1.0f, Input.acceleration.x)), 0.0f);
			transform.localRotation = Quaternion.Slerp(transform.localRotation, newRot, Time.deltaTime * 3.0f);
			yield return null;
		}
	}
}
