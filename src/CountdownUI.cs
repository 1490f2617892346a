/*
 * Runs a two-step "Get Ready", "Go!" countdown. Countdown resets the text scale, shows the
 * transform, slides it down 0.08 into place and restarts ShowHelper. ShowHelper holds the static
 * countingDown flag true while the lines play. Each line gets its own sound and fades after half a
 * second, and the particles stop on the last line. The whole countdown is hidden two seconds after
 * the flag clears.
 */
using UnityEngine;
using System.Collections;

public class CountdownUI : SingletonScript<CountdownUI> {

	public static bool countingDown = false;

	public CCText text;
	public ParticleSystem particles;
	public Transform fireParticlesTransform;

	public AudioCrumb signalCrumb;
	public AudioCrumb gameStartCrumb;

	public AnimationCurve slideInCurve;

	private Vector3 startScale;

	public void Awake () {
		startScale = text.transform.localScale;
		particles.Stop ();
	}

	public void Countdown () {

		text.transform.localScale = startScale;
		Utilityx.SetVisibility(transform, true);
		StartCoroutine (SlideInTransform (transform, 0.3f, ((Vector3.up) * 0.08f)));
		// A countdown still holding from the last game would hide this one.
		StopCoroutine ("ShowHelper");
		// Started by name because StopCoroutine with a string only stops coroutines that were
		// started with a string.
		StartCoroutine ("ShowHelper");
	}

	private IEnumerator ShowHelper () {
		string[] lines = {"Get Ready", "Go!"};
		Color startColor = new Color (1, 1, 1, 0.8f);

		countingDown = true;
		particles.Play ();

		for (int i = 0; i < lines.Length; ++i) {

			text.Text = lines [i];
			text.transform.localScale = startScale;
			text.transform.GetComponent<Renderer> ().material.color = startColor;
			// Widens the fire with the line's length: "Get Ready" (9 characters) gives 7.2 and
			// "Go!" (3 characters) gives 3.
			fireParticlesTransform.localScale = new Vector3 (Mathf.Lerp (3, 7.2f, Mathf.InverseLerp (3, 9, lines [i].Length)), 32, 32);

			if (i == 0) {
				signalCrumb.Play ();
			} else {
				gameStartCrumb.Play ();
			}

			yield return new WaitForSeconds (0.5f);
			
			FadeColor.FadeTransform (text.transform, 0.25f, startColor, Colorx.transparentWhite); 

			if (i == lines.Length - 1) {
				particles.Stop ();
			}
			
			yield return new WaitForSeconds (0.5f);
		}

		// Cleared about two seconds after the start, once both one-second lines have played.
		countingDown = false;

		yield return new WaitForSeconds (2);
		
		Utilityx.SetVisibility(transform, false);
	}

	IEnumerator SlideInTransform(Transform t, float length, Vector3 startOffset) {
		float timer = 0;
		
		Vector3 startPosition = t.localPosition;
		Vector3 offsetPos = startPosition + startOffset;
		
		while(timer < length) {
			// The curve is sampled from 0 to 1 across the slide, moving from the offset position
			// back to the rest position.
			t.localPosition = Vector3.Lerp(offsetPos, startPosition, slideInCurve.Evaluate(timer / length));
			timer += Time.deltaTime / Time.timeScale;
			yield return null;
		}
		// The loop stops short of rest, and the next countdown would start from where it stopped.
		t.localPosition = startPosition;
	}
}
