/*
 * Drives a full-screen black overlay quad for scene transitions. Show and Hide set it instantly,
 * and FadeFromBlack and FadeToBlack animate its alpha in real time. Every entry point first stops
 * any running fade, so only one fade ever drives the quad. BlackOverlay exposes the current alpha,
 * from 0 to 1.
 */
using UnityEngine;
using System.Collections;

public class Fader : SingletonScript<Fader> {
	public Renderer quad; 
	float blackOverlay; 
	
	public float BlackOverlay {
		get { return blackOverlay; }
	}
	
	public void Show() {  
		blackOverlay = 1.0f; 
		StopAllCoroutines(); 

		quad.material.color = Color.black; 
		quad.enabled = true; 
	}
	
	public void Hide() {  
		blackOverlay = 0.0f; 
		StopAllCoroutines(); 

		quad.material.color = new Color(0,0,0,0); 
		quad.enabled = false; 
	}
	
	/// <summary>
	/// Returns the coroutine so a caller can yield on it and wait until the screen is clear.
	/// </summary>
	public Coroutine FadeFromBlack(float length) {
		StopAllCoroutines(); 
		return StartCoroutine(FadeFromBlackHelper(length)); 
	}
	
	IEnumerator FadeFromBlackHelper(float length) {
		float timer = 0; 
		quad.enabled = true; 
		while(timer < length) {
			blackOverlay = Mathf.Lerp(1, 0, timer/length); 
			quad.material.color = new Color(0,0,0, blackOverlay); 
			timer += Time.deltaTime/Time.timeScale; 
			yield return null; 
		}
		blackOverlay = 0; 
		// The quad is turned off once it is clear, so it costs nothing while hidden.
		quad.enabled = false; 
	}
	
	public Coroutine FadeToBlack(float length) {
		StopAllCoroutines(); 
		return StartCoroutine(FadeToBlackHelper(length)); 
	}
	
	IEnumerator FadeToBlackHelper(float length) {
		float timer = 0; 
		quad.enabled = true; 
		while(timer < length) {
			blackOverlay = Mathf.Lerp(0, 1, timer/length); 
			quad.material.color = new Color(0,0,0, blackOverlay); 
			timer += Time.deltaTime/Time.timeScale; 
			yield return null; 
		}
		// The quad stays enabled, so the screen stays black until FadeFromBlack or Hide is called.
		blackOverlay = 1; 
	}
}
