/*
 * Pulses the chosen scale axes between the start scale and maxScale times it. A timer moves back
 * and forth between 0 and length and is fed to Mathfx.PingPong. OnEnable records the rest scale,
 * and OnDisable puts it back.
 */
using UnityEngine;		  

public class Pulse : MonoBehaviour {
	public float length = 2f; 
	public float maxScale = 1.2f; 
	public bool scaleX = true; 
	public bool scaleY = true; 
	public bool scaleZ = false; 
	Vector3 startScale; 
	float timer; 
	float dir = 1; 

	void OnEnable() {
		startScale = transform.localScale; 
		timer = 0; 
	}

	void OnDisable() {
		StopAllCoroutines(); 
		transform.localScale = startScale; 
	}

	void Update () {
		float value = Mathfx.PingPong(0,1, timer); 
		float scale = Mathf.Lerp(1, maxScale, value); 
		Vector3 vectorScale = scale * startScale; 
		// Axes whose flag is false keep their original value, for example z by default.
		transform.localScale = new Vector3(scaleX ? vectorScale.x : startScale.x, scaleY ? vectorScale.y : startScale.y, scaleZ ? vectorScale.z : startScale.z); 
		if(dir > 0) {
			timer += Time.deltaTime/Time.timeScale; 
		} else {
			timer -= Time.deltaTime/Time.timeScale; 
		}
		// The timer slightly overshoots each end before dir flips, so it stays near the 0 to
		// length range.
		if(timer > length) {
			dir = -1; 
		} else if(timer < 0) {
			dir = 1; 
		}
}
}
