/*
 * Fades a renderer's alpha to zero in real time while keeping its RGB, then removes itself. The
 * color captured in OnEnable is both the fade's start and what OnDisable puts back. OnDisable also
 * runs on the final Destroy, so the object ends hidden with its renderer off but keeps its
 * original color for when it is shown again.
 */
using UnityEngine;
using System.Collections;

public class FadeOut : MonoBehaviour {
	public float length = 1f; 
	Color startColor; 

	void OnEnable () {
		startColor = GetComponent<Renderer>().material.color; 
	}

	void OnDisable() {
		// Turning the renderer off before restoring the color keeps the restored opaque color from
		// showing.
		GetComponent<Renderer>().enabled = false; 
		GetComponent<Renderer>().material.color = startColor; 
	}

	IEnumerator Start () {
		float timer = 0; 
		Material rendererMat = GetComponent<Renderer>().material; 
		while(timer < length) {
			// Only alpha moves; for example, a start of (1, 0.5, 0, 1) at t = 0.5 gives (1, 0.5,
			// 0, 0.5).
			rendererMat.color = Color.Lerp(startColor, new Color (startColor.r, startColor.g, startColor.b, 0), timer/length); 
			timer += Time.deltaTime/Time.timeScale; 
			yield return null; 
		}
		Destroy(this); 
	}

	public static FadeOut FadeOutTransform (Transform trans, float length) {
		// Returns null for an inactive object or one with no renderer.
		if(!trans.gameObject.activeInHierarchy || trans.GetComponent<Renderer>() == null) {
			return null; 
		}
		FadeOut fade = trans.gameObject.ReplaceComponent<FadeOut>(); 
		fade.length = length; 
		return fade; 
	}

	public static void FadeOutChildren(Transform trans, float length, float offset) {
		int n = 0;
		foreach (Transform child in trans) {
			if(!child.gameObject.activeInHierarchy || child.GetComponent<Renderer>() == null) {
				continue; 
			}
			FadeOut fade = child.gameObject.ReplaceComponent<FadeOut>(); 
			// Each child that passes the filter gets offset more seconds than the one before.
			fade.length = length + n * offset; 
			n++; 
		}
	}
}
