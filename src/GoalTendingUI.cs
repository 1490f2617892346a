/*
 * Flashes a goal-tending banner and fades it out three seconds later. The fade takes 0.5 s, and
 * the renderers are hidden and visible cleared at 1.2 s.
 */
using UnityEngine;
using System.Collections;

public class GoalTendingUI : SingletonScript<GoalTendingUI> {
	
	public CCText textMesh;

	private bool visible;
	
	void Awake () {
		// This is the non-immediate Hide, so at load the banner fades and is hidden 1.2 s later
		// rather than at once.
		Hide(false);
	}
	
	/// <summary>
	/// There is no early return, so a call during display or fade resets the colour and restarts
	/// the 3 s timer.
	/// </summary>
	public void ShowGoalTending() {
		textMesh.Text = "Goal Tending".ToUpper();
		Utilityx.SetColor(transform, Color.white);
		Utilityx.SetVisibility(transform, true);
		visible = true;
		
		StopCoroutine("HideHelper");
		StopCoroutine("AutoHideHelper");
		StartCoroutine("AutoHideHelper");
	}
	
	// Auto-hide
	private IEnumerator AutoHideHelper() {
		yield return new WaitForSeconds(3f);
		Hide(false);
	}
	
	public void Hide(bool immediately = false) {
		if (immediately) {
			Utilityx.SetVisibility(transform, false);
			visible = false;
		}
		else {
			StartCoroutine("HideHelper");
		}
	}	

	// Fade out
	private IEnumerator HideHelper() {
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
