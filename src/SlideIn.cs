/*
 * Slides an object into its current local position from startOffset away, in real time, then
 * removes itself. The final Destroy runs OnDisable, which puts the object exactly on its rest
 * position. The static helpers configure one active object or stagger the slide across active
 * children.
 */
using UnityEngine;		  
using System.Collections;

public class SlideIn : MonoBehaviour {
	public float length = 1f; 
	public Vector3 startOffset = new Vector3(0,1,0); 
	Vector3 startPosition; 

	void OnEnable() {
		startPosition = transform.localPosition; 
	}
	
	void OnDisable() {
		transform.localPosition = startPosition; 
	}
	
	IEnumerator Start () {
		float timer = 0; 
		// With the default offset (0,1,0), the object starts one unit above its rest position.
		Vector3 offsetPos = startPosition + startOffset; 
		while(timer < length) {
			transform.localPosition = Vector3.Lerp(offsetPos, startPosition, timer/length); 
			timer += Time.deltaTime/Time.timeScale; 
			yield return null; 
		}
		// OnDisable, run by this Destroy, covers the final frame that the loop stops short of.
		Destroy(this); 
	}

	public static SlideIn SlideInTransform(Transform trans, float length, Vector3 startOffset) {
		// Returns null for an inactive object.
		if(!trans.gameObject.activeInHierarchy) {
			return null; 
		}
		SlideIn slide = trans.gameObject.ReplaceComponent<SlideIn>(); 
		slide.length = length; 
		slide.startOffset = startOffset; 
		return slide; 
	}

	public static void SlideInChildren(Transform trans, float length, Vector3 startOffset, float offset) {
		int n = 0;
		foreach (Transform child in trans) {
			if(!child.gameObject.activeInHierarchy) {
				continue; 
			}
			SlideIn slide = child.gameObject.ReplaceComponent<SlideIn>(); 
			// Each active child gets offset more seconds than the one before, so the slides end in
			// sequence.
			slide.length = length + n * offset; 
			slide.startOffset = startOffset; 
			n++; 
		}
	}
}
