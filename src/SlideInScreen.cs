/*
 * Like SlideIn, but it eases with Vector3x.Berp, runs on game time, and has no static helpers, so
 * callers add and configure it themselves.
 */
using UnityEngine;		  
using System.Collections;

public class SlideInScreen : MonoBehaviour {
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
		Vector3 offsetPos = startPosition + startOffset; 
		while(timer < length) {
			transform.localPosition = Vector3x.Berp(offsetPos, startPosition, timer/length); 
			// Plain deltaTime, so this slide follows Time.timeScale.
			timer += Time.deltaTime; 
			yield return null; 
		}
		Destroy(this); 
	}
}
