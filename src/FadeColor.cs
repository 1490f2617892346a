/*
 * Fades a renderer's material color from startColor to endColor in real time, then removes itself.
 * The static helpers configure one transform or its active rendered children; because Start runs
 * after the component is added, the fields they set are in place before the fade begins.
 */
using UnityEngine;
using System.Collections;

public class FadeColor : MonoBehaviour {
	public float length = 1f; 
	public bool revertColor; 
	public bool disableRenderer; 
	public Color startColor = Color.white; 
	public Color endColor = Color.white; 

	/// <summary>
	/// Also runs when the finished fade destroys itself, so the final color is set here: startColor
	/// if revertColor is set, otherwise endColor, since the loop never reaches t = 1.
	/// </summary>
	void OnDisable() {
		if(revertColor) {
			GetComponent<Renderer>().material.color = startColor; 
		} else {
			GetComponent<Renderer>().material.color = endColor; 
		}
		if(disableRenderer) { 
			GetComponent<Renderer>().enabled = false; 
		}
	}
	
	IEnumerator Start () {
		float timer = 0; 
		Material rendererMat = GetComponent<Renderer>().material; 
		while(timer < length) {
			rendererMat.color = Color.Lerp(startColor, endColor, timer/length); 
			// Dividing by timeScale keeps real-time pace: at timeScale 0.5 deltaTime halves and
			// this restores it.
			timer += Time.deltaTime/Time.timeScale; 
			yield return null; 
		}
		Destroy(this); 
	}

	public static FadeColor FadeTransform (Transform trans, float length, Color startColor, Color endColor) {
		// Returns null when the object is inactive or has no renderer, so callers must check the
		// result.
		if(!trans.gameObject.activeInHierarchy || trans.GetComponent<Renderer>() == null) {
			return null; 
		}
		FadeColor fade = trans.gameObject.ReplaceComponent<FadeColor>(); 
		fade.length = length; 
		fade.startColor = startColor; 
		fade.endColor = endColor; 
		return fade; 
	}

	public static void FadeChildren(Transform trans, float length, Color startColor, Color endColor, float offset = 0f) {
		int n = 0;
		foreach (Transform child in trans) {
			if(!child.gameObject.activeInHierarchy || child.GetComponent<Renderer>() == null) {
				continue; 
			}
			FadeColor fade = child.gameObject.ReplaceComponent<FadeColor>(); 
			// Every fade starts at once but ends later: with length 1 and offset 0.2, the third
			// child that passes the filter (n = 2) fades over 1.4 seconds.
			fade.length = length + n * offset; 
			fade.startColor = startColor; 
			fade.endColor = endColor; 
			n++; 
		}
	}
}
