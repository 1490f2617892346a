/*
 * Shows a streak banner with the shot count, starts its particles and plays the burn clip at a
 * slightly random pitch. It then hides itself after three seconds. Show starts AutoHideHelper,
 * which calls the non-immediate Hide. That starts HideHelper, which fades the children over 0.5 s
 * and only clears visible at 1.2 s.
 */
using System.Collections;
using UnityEngine;

public class ChainUI : SingletonScript<ChainUI> {
	
	public CCText textMesh;
	public ParticleSystem particles;
	public AudioClip burnClip;

	private bool visible;
	
	void Awake() {
		particles.Stop();
	}
	
	public void Show(Player p, int shots) {
		
		// Already being shown
		if (visible) {
			return;
		}
		
		// ToUpper binds to the literal only, so 5 shots reads "5 SHOTS IN A ROW!".
		textMesh.Text = shots + " shots in a Row!".ToUpper();
		Utilityx.SetColor(transform, Color.white);
		Utilityx.SetVisibility(transform, true);
		visible = true;
		
		particles.Play();
		
		SingletonScript<AudioManager>.i.PlayClipAtPosition(
				burnClip,
				transform.position,
				1f,
				Random.Range(0.9f, 1f)
		);
		
		StopCoroutine("HideHelper");
		StopCoroutine("AutoHideHelper");
		StartCoroutine("AutoHideHelper");
	}
	
	// Auto-hide
	private IEnumerator AutoHideHelper() {
		yield return new WaitForSeconds(3f);
		Hide();
	}
	
	public void Hide(bool immediately = false) {
		if (immediately) {
			particles.Stop();
			Utilityx.SetVisibility(transform, false);
			visible = false;
		}
		else {
			StartCoroutine("HideHelper");
		}
	}	

	// Fade out
	private IEnumerator HideHelper() {
		particles.Stop();
		
		FadeColor.FadeChildren(
				transform,
				0.5f,
				Color.white,
				Colorx.transparentWhite
		);
		
		yield return new WaitForSeconds(1.2f);
		Utilityx.SetVisibility(transform, false);
		visible = false;
	}
}
