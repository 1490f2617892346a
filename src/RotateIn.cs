/*
 * Rotates an object in from a rest rotation offset by startOffset (Euler degrees) back to that
 * rest rotation in real time, then removes itself. OnEnable fixes the rest rotation and OnDisable
 * restores it. The final Destroy triggers OnDisable, so the object ends exactly at rest. The
 * static helpers create and configure it on one object or stagger it across active children.
 */
using UnityEngine;
using System.Collections;

public class RotateIn : MonoBehaviour {
	public float length = 1.0f; 
	public Vector3 startOffset = new Vector3(0,0,90); 
	Quaternion startRotation; 

	void OnEnable () {
		// A tween that replaces one still running (its Destroy waits for the frame's end) keeps
		// that one's rest rotation rather than the angle it was caught at.
		foreach (RotateIn other in GetComponents<RotateIn>()) {
			if (other != this) {
				startRotation = other.startRotation;
				return;
			}
		}
		startRotation = transform.localRotation; 
	}

	void OnDisable() {
		transform.localRotation = startRotation; 
	}
	
	IEnumerator Start () {
		float timer = 0; 
		// The offset is applied in the rest pose's local frame; the default turns the object 90
		// degrees about its own z.
		Quaternion offsetRotation = startRotation * Quaternion.Euler(startOffset.x, startOffset.y, startOffset.z); 
		while(timer < length) {
			transform.localRotation = Quaternion.Slerp(offsetRotation, startRotation, timer/length); 
			timer += Time.deltaTime/Time.timeScale; 
			yield return null; 
		}
		Destroy(this); 
	}

	public static RotateIn RotateInTransform (Transform trans, float length, Vector3 startOffset) {
		if(!trans.gameObject.activeInHierarchy) {
			return null; 
		}
		// Fields are set after creation but before Start runs, so the tween uses them.
		RotateIn rot = trans.gameObject.ReplaceComponent<RotateIn>(); 
		rot.length = length; 
		rot.startOffset = startOffset; 
		return rot; 
	}
	
	public static void RotateInChildren(Transform trans, float length, Vector3 startOffset, float offset) {
		int n = 0;
		foreach (Transform child in trans) {
			if(!child.gameObject.activeInHierarchy) {
				continue; 
			}
			RotateIn rot = child.gameObject.ReplaceComponent<RotateIn>(); 
			// With length 0.5 and offset 0.1, the fourth active child (n = 3) rotates over 0.8
			// seconds.
			rot.length = length + n * offset; 
			rot.startOffset = startOffset; 
			n++; 
		}
	}
}
