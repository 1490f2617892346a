/*
 * Sways the camera around its rest local rotation by repeatedly picking a random small yaw and
 * pitch and slerping to it. Awake records the rest rotation, Begin starts the endless SwayCamera
 * loop, which runs RotateCamera for each leg, and Stop halts every coroutine and snaps back to the
 * rest rotation.
 */
using UnityEngine;
using System.Collections;

public class CameraSway : SingletonScript<CameraSway> {
	Quaternion originalRotation; 
	public float maxAngleOffset = 1.0f; 
	public float swayLength = 1.0f; 
	Vector3 originalUp = Vector3.up; 
	Vector3 originalRight = Vector3.right; 

	void Awake () {
		SetDefaultOrientation(transform);  
	}
	public void Begin () {
		// Started by name, and Stop's StopAllCoroutines also ends any RotateCamera leg that is in
		// flight.
		StartCoroutine("SwayCamera");
	}

	public void Stop () {
		StopAllCoroutines();
		transform.localRotation = originalRotation;
	}

	public void SetDefaultOrientation(Transform defaultTransform) {
		originalRotation = defaultTransform.localRotation; 
	}

	IEnumerator SwayCamera()
	{
		while(true)
		{
			Quaternion currentRotation = transform.localRotation; 
			// The two random angles are each within ±maxAngleOffset degrees. Because both are
			// multiplied after originalRotation, they turn about the rest pose's own up and right
			// axes. For example, with maxAngleOffset 1, no target leans more than 1 degree on
			// either axis from rest.
			Quaternion randomRotation = originalRotation * Quaternion.AngleAxis(Random.Range(-maxAngleOffset, maxAngleOffset), originalUp) * Quaternion.AngleAxis(Random.Range(-maxAngleOffset, maxAngleOffset), originalRight); 
			// Waits for the leg to finish, so the next target is picked from where this one ended.
			yield return StartCoroutine(RotateCamera(currentRotation, randomRotation)); 
		}
	}

	IEnumerator RotateCamera(Quaternion start, Quaternion end) {
		float length = swayLength; 
		float timer = 0; 
		while(timer < length) {
			transform.localRotation = Quaternion.Slerp(start, end, (timer)/length); 
			timer += Time.deltaTime; 
			yield return null; 
		}
		// The loop stops just short of t = 1, so this line lands exactly on the target.
		transform.localRotation = end; 
	}
}
