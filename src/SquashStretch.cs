/*
 * Loops a squash-and-stretch on x and y between the original scale and a random target scale, with
 * Hermite easing. Start records the original scale and can call Activate, which picks the target
 * and starts TweenHelper by name. Stop ends the coroutine and restores the original scale. z is
 * never changed.
 */
using UnityEngine;		  
using System.Collections;

public class SquashStretch : MonoBehaviour {
	float originalScaleX; 
	float scaleX; 
	float originalScaleY; 
	float scaleY; 
	float originalScaleZ; 
	public float tweenTime = .65f; 
	public bool autoActivate = true; 
	public Rangef xScaleRange = new Rangef(.75f, 1f); 
	public Rangef yScaleRange = new Rangef(1f, 1.2f); 

	void Start () {
		originalScaleX = transform.localScale.x; // store it for later
		originalScaleY = transform.localScale.y; 
		originalScaleZ = transform.localScale.z; 
		if(autoActivate) {
			// Activate is called after the originals are stored, because its targets depend on the
			// current scale.
			Activate(); 
		}
	}

	/// <summary>
	/// Each cycle takes 2 × tweenTime; tweenTime is read at the start of each cycle.
	/// </summary>
	IEnumerator TweenHelper () {
		while (true) {
			float timer = 0; 
			float length = tweenTime; 		
			while (timer < length) {
				transform.localScale = new Vector3(Mathfx.Hermite(originalScaleX, scaleX, timer/length),
				                                   Mathfx.Hermite(originalScaleY, scaleY, timer/length),
				                                   originalScaleZ);
				timer += Time.deltaTime; 
				yield return null; 
			}
			timer = 0; 
			while (timer < length) {
				transform.localScale = new Vector3(Mathfx.Hermite(scaleX, originalScaleX, timer/length),
				                                   Mathfx.Hermite(scaleY, originalScaleY, timer/length),
				                                   originalScaleZ); 
				timer += Time.deltaTime; 
				yield return null; 
			}
		}
	}

	public void Stop() {
		StopCoroutine("TweenHelper"); 
		transform.localScale = new Vector3(originalScaleX, originalScaleY, originalScaleZ);  
	}

	public void Activate () {
		enabled = true; 
		// With a current x scale of 2 and the default range of 0.75 to 1, the target x falls
		// between 1.5 and 2.
		scaleX = Random.Range(xScaleRange.min * transform.localScale.x, xScaleRange.max * transform.localScale.x); 
		scaleY = Random.Range(yScaleRange.min * transform.localScale.y, yScaleRange.max * transform.localScale.y); 
		// Started by name so that Stop's StopCoroutine("TweenHelper") can end it.
		StartCoroutine("TweenHelper"); 
	}
}
