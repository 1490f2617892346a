/*
 * Shows a short message that slides in, holds for two seconds, fades and then clears itself.
 * ShowText restarts the animation, Hide stops it and hides the object, and Visible changes only
 * through Show and Hide.
 */
using UnityEngine;
using System.Collections;

public class POWManager : SingletonScript<POWManager> {
	public bool Visible { get { return visible; } }
	
	public CCText text;
	public Renderer textRenderer;
	
	bool visible;

	void Awake() {
		Reset();
	}
	
	public void Reset() {
		text.Text = string.Empty;
	}
	
	/// <summary>
	/// Stopping by name first restarts the animation, so a new message always gets its full two
	/// seconds.
	/// </summary>
	public void ShowText(string message) {
		text.Text = message;
		StopCoroutine("AnimationHelper");
		StartCoroutine("AnimationHelper");
	}
	
	IEnumerator AnimationHelper() {
		SlideIn.SlideInTransform(textRenderer.transform, 0.5f, Vector3.right * 2);
		
		yield return new WaitForSeconds(2.0f);
		
		FadeOut.FadeOutTransform(textRenderer.transform, 0.2f);
		
		// 0.21 s outlasts the 0.2 s fade, so the text is cleared and its renderer disabled only
		// after the fade.
		yield return new WaitForSeconds(0.21f);
		
		text.Text = string.Empty;
		text.GetComponent<Renderer>().enabled = false;
	}
	
	public void Show() {
		Utilityx.SetVisibility(transform, true);
		visible = true;
	}
	
	public void Hide() {
		StopAllCoroutines();
		Utilityx.SetVisibility(transform, false);
		visible = false;
	}
}
