/*
 * Shows a message on a banner that slides down to its resting place, stays, then slides back up.
 * Start records the resting local position, parks the banner 0.75 units above it and hides it at
 * once. Show sets the text, makes the banner visible and starts both the half-second slide-in and
 * a 2.2 second timer whose end starts the slide-out. The slide-out only moves the banner back up
 * and leaves it visible.
 */
using UnityEngine;
using System.Collections;

public class AchievementUI : SingletonScript<AchievementUI>
{
	public CCText text;
	private Vector3 startLocalPos;

	void Start()
	{
		startLocalPos = transform.localPosition;
		transform.localPosition = startLocalPos + new Vector3(0f, 0.75f, 0f);
		Hide(true);
	}

	public void Show(string message)
	{
		text.Text = message;
		Utilityx.SetVisibility(transform, true);
		StartCoroutine(ShowHelper());
		StartCoroutine(WaitHelper());
	}

	IEnumerator WaitHelper()
	{
		// This wait and the slide-in both start in Show, so the slide-out begins about 1.7 s after
		// the slide-in ends.
		yield return new WaitForSeconds(2.2f);
		Hide();
	}

	public void Hide(bool immediately = false)
	{
		if(immediately) {
			Utilityx.SetVisibility(transform, false);
		} else {
			StartCoroutine(HideHelper());	
		}
	}

	IEnumerator ShowHelper()
	{
		float timer = 0f;
		float length = 0.5f;

		while(timer < length) {
			transform.localPosition = startLocalPos + new Vector3(0f, 
				Mathfx.Berp(0.75f, 0f, timer / length), 0f);
			timer += Time.deltaTime;
			yield return null;
		}

		transform.localPosition = startLocalPos;
	}

	IEnumerator HideHelper()
	{
		float timer = 0f;
		float length = 0.5f;

		while(timer < length) {
			transform.localPosition = startLocalPos + new Vector3(0f, 
				Mathfx.Berp(0f, 0.75f, timer / length), 0f);
			timer += Time.deltaTime;
			yield return null;
		}

		transform.localPosition = startLocalPos + new Vector3(0f, 0.75f, 0f);
	}
}
