/*
 * Drives a singleton overlay quad, drawn by the camera tagged VignetteCamera, that covers the view
 * with one of several textures. Show and Hide switch both that camera and the renderer. SetOpacity
 * and Fade change only the alpha of a white tint.
 */
using UnityEngine;
using System.Collections;

public class Vignette : SingletonScript<Vignette> {

	public Texture2D[] textures;

	Material vignetteMat;

	Camera vignetteCamera;
	Renderer rend;

	void Awake () {
		vignetteCamera = GameObject.FindWithTag("VignetteCamera").GetComponent<Camera>();
		rend = GetComponent<Renderer>();
		// Scaling X by the camera's aspect matches the quad's width-to-height ratio to the view;
		// aspect 1.5 gives scale (1.5,1,1).
		transform.localScale = new Vector3(vignetteCamera.aspect,1,1);
	}

	/// <summary>
	/// textureIndex must index textures. Colour is reset to opaque white each time, dropping any earlier
	/// opacity.
	/// </summary>
	public void Show (int textureIndex=0) {
		vignetteCamera.enabled = true;
		rend.enabled = true;
		Utilityx.SetColor(transform,Color.white);
		rend.material.mainTexture = textures[textureIndex];
	}

	public void SetOpacity (float opacity) {
		rend.material.color = new Color(1,1,1,opacity);
	}

	public void Hide () {
		rend.enabled = false;
		vignetteCamera.enabled = false;
	}

	public void Fade (float startOpacity, float targetOpacity, float length) {
		StartCoroutine(FadeHelper(startOpacity,targetOpacity,length));
	}

	IEnumerator FadeHelper (float startOpacity, float targetOpacity, float length) {
		float timer = 0;
		// Only the renderer is enabled; the camera keeps its current state.
		rend.enabled = true;
		while (timer < length) {
			float vignetteOpacity = Mathfx.Hermite(startOpacity,targetOpacity,timer / length);
			rend.material.color = new Color(1,1,1,vignetteOpacity);
			// Advances with scaled time, so the fade slows or pauses with timeScale.
			timer += Time.deltaTime;
			yield return null;
		}
		// The loop stops short of the end, so the final alpha is set exactly.
		rend.material.color = new Color(1,1,1,targetOpacity);
	}
}
