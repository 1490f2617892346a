/*
 * Slides an object from its local position out by endOffset in real time using Vector3x.Berp, then
 * removes itself. Destroy triggers OnDisable, which returns the object to its start position, so
 * any hiding must happen separately.
 */
using UnityEngine;		  
using System.Collections;

public class SlideOut : MonoBehaviour {
	public float length = 1f; 
	public Vector3 endOffset = new Vector3(0,1,0); 
	Vector3 startPosition; 

	void OnEnable() {
		startPosition = transform.localPosition; 
	}
	
	void OnDisable() {
		transform.localPosition = startPosition; 
	}
	
	IEnumerator Start () {
		float timer = 0; 
		// The target is measured from the position recorded in OnEnable.
		Vector3 targetPos = startPosition + endOffset; 
		while(timer < length) {
			transform.localPosition = Vector3x.Berp(startPosition, targetPos, timer/length); 
			timer += Time.deltaTime/Time.timeScale; 
			yield return null; 
		}
		Destroy(this); 
	}

	public static SlideOut SlideOutTransform(Transform trans, float length, Vector3 endOffset) {
		// Returns null for an inactive object.
		if(!trans.gameObject.activeInHierarchy) {
			return null; 
		}
		SlideOut slide = trans.gameObject.ReplaceComponent<SlideOut>(); 
		slide.length = length; 
		slide.endOffset = endOffset; 
		return slide; 
	}

	public static void SlideOutChildren(Transform trans, float length, Vector3 endOffset, float offset) {
		int n = 0;
		foreach (Transform child in trans) {
			if(!child.gameObject.activeInHierarchy) {
				continue; 
			}
			SlideOut slide = child.gameObject.ReplaceComponent<SlideOut>(); 
			// Each active child gets offset more seconds than the one before, so the slides end in
			// sequence.
			slide.length = length + n * offset; 
			slide.endOffset = endOffset; 
			n++; 
		}
	}
}
