/*
 * Scales an object from its current scale toward that scale times endScale on the selected axes,
 * using game time, then removes itself. Because Destroy triggers OnDisable, the original scale is
 * put back once the tween ends. The static helpers apply it to one object or stagger it across
 * active children in forward or reverse order.
 */
using UnityEngine;		  
using System.Collections;

public class ScaleOut : MonoBehaviour {
	public float length = 1f; 
	public float endScale; 
	public bool scaleX = true; 
	public bool scaleY = true; 
	public bool scaleZ = true; 
	Vector3 startScaleVec; 

	void OnEnable() {
		startScaleVec = transform.localScale; 
	}

	void OnDisable() {
		transform.localScale = startScaleVec; 
	}

	IEnumerator Start () {
		float timer = 0; 
		while(timer < length) {
			// Uses plain deltaTime, so this tween slows down or freezes with Time.timeScale,
			// unlike the fades.
			Vector3 scaleVec = Vector3.Lerp(startScaleVec, startScaleVec * endScale, timer/length); 
			// With endScale 0 and scaleZ false, x and y shrink toward zero while z stays at its
			// start value.
			transform.localScale = new Vector3(scaleX ? scaleVec.x : startScaleVec.x, scaleY ? scaleVec.y : startScaleVec.y, scaleZ ? scaleVec.z : startScaleVec.z); 
			timer += Time.deltaTime; 
			yield return null; 
		}
		Destroy(this); 
	}

	public static ScaleOut ScaleOutTransform(Transform trans, float length, float endScale) {
		if(!trans.gameObject.activeInHierarchy) {
			// Returns null when the object is inactive.
			return null; 
		}
		ScaleOut scale = trans.gameObject.ReplaceComponent<ScaleOut>(); 
		scale.length = length; 
		scale.endScale = endScale; 
		return scale; 
	}

	public static void ScaleOutChildren(Transform trans, float length, float endScale, float offset) {
		int n = 0;
		foreach (Transform child in trans) {
			if(!child.gameObject.activeInHierarchy) {
				continue; 
			}
			ScaleOut scale = child.gameObject.ReplaceComponent<ScaleOut>(); 
			// Each active child gets offset more seconds than the one before, so later children
			// finish later.
			scale.length = length + n * offset; 
			scale.endScale = endScale; 
			n++; 
		}
	}

	public static void ReverseScaleOutChildren(Transform trans, float length, float endScale, float offset) {
		// Counts down instead, so earlier children get the longer lengths. Starting from 2 with
		// length 1 and offset 0.1, three active children get 1.2, 1.1 and 1.0 seconds.
		int n = trans.ActiveChildCount() -1;
		foreach (Transform child in trans) {
			if(!child.gameObject.activeInHierarchy) {
				continue; 
			}
			ScaleOut scale = child.gameObject.ReplaceComponent<ScaleOut>(); 
			scale.length = length + n * offset; 
			scale.endScale = endScale; 
			n--; 
		}
	}
}
