/*
 * Fades a transform's color from startColor up to baseColor in real time through
 * transform.SetColor, then removes itself. OnEnable turns the renderer back on so something hidden
 * earlier, for example by FadeOut, becomes visible again. The static helpers create and configure
 * the component on one object or stagger it across active children that have renderers.
 */
using UnityEngine;
using System.Collections;

public class FadeIn : MonoBehaviour {
	public float length = 1f; 
	public Color startColor; 
	public Color baseColor; 

	void OnEnable () {
		if(GetComponent<Renderer>()) {
			GetComponent<Renderer>().enabled = true; 
		}
	}
	
	IEnumerator Start () {
		float timer = 0; 
		while(timer < length) {
			transform.SetColor(Color.Lerp(startColor, baseColor, timer/length)); 
			timer += Time.deltaTime/Time.timeScale; 
			yield return null; 
		}
		// Sets the exact base color, because the loop stops just before t = 1.
		transform.SetColor(baseColor); 
		Destroy(this); 
	}

	public static FadeIn FadeInTransform (Transform trans, float length) {
		// Default fade from Colorx.transparentWhite to plain white.
		return FadeInTransform(trans, length, Colorx.transparentWhite, Color.white);
	}
	
	public static FadeIn FadeInTransform (Transform trans, float length, Color startCol, Color baseCol) {
		// Only activeness is checked here; the renderer check is done only in FadeInChildren.
		if(!trans.gameObject.activeInHierarchy) {
			return null; 
		}
		FadeIn fade = trans.gameObject.ReplaceComponent<FadeIn>(); 
		fade.length = length; 
		fade.baseColor = baseCol; 
		fade.startColor = startCol; 
		return fade; 
	}

	public static void FadeInChildren(Transform trans, float length, float offset) {
		int n = 0;
		foreach (Transform child in trans) {
			if(!child.gameObject.activeInHierarchy || child.GetComponent<Renderer>() == null) {
				continue; 
			}
			FadeIn fade = child.gameObject.ReplaceComponent<FadeIn>(); 
			// Lengths grow by offset for each child that passes the filter, so the fades all start
			// together and finish one after another.
			fade.length = length + n * offset; 
			fade.baseColor = Color.white; 
			fade.startColor = Colorx.transparentWhite; 
			n++; 
		}
	}
}
