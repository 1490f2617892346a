using UnityEngine;
using System.Collections;

/// <summary>
/// Says how well a shot was timed, for a second.
/// </summary>
public class ShootingUI : SingletonScript<ShootingUI> {
	public CCText text;

	public void Show (string alert) {
		text.Text = alert;
		Utilityx.SetVisibility(transform, true);
		BerpIn.BerpInTransform(transform, 0.3f, 0.5f);
		StopCoroutine("HideHelper");
		StartCoroutine("HideHelper");
	}

	IEnumerator HideHelper () {
		yield return new WaitForSeconds(1f);
		Utilityx.SetVisibility(transform, false);
	}
}
