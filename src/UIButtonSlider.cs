/*
 * On the ShowButton broadcast, slides the object in over length seconds of real time, from its
 * position plus offset to where it stood.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIButtonSlider : MonoBehaviour {
	public Vector3 offset;
	public float length = 1;

	void ShowButton () {
		StartCoroutine(AnimateInHelper(offset,length));
	}

	IEnumerator AnimateInHelper (Vector3 offset, float length) {
		UIButton button = GetComponent<UIButton>();
		float timer = 0;
		// realtimeSinceStartup keeps the slide moving when timeScale is zero.
		float startTime = Time.realtimeSinceStartup;
		// Input stays off for the whole slide; only a button that took input before takes it again.
		bool acceptsInput = button.AcceptsInput;
		button.AcceptsInput = false;
		// For example, offset (0,-2,0) starts the slide two units below the resting spot.
		Vector3 startPos = transform.position + offset;
		Vector3 endPos = transform.position;
		while (timer < length) {
			transform.position = Vector3x.Berp(startPos,endPos,(timer) / length);
			timer = Time.realtimeSinceStartup - startTime;
			yield return null;
		}
		// The last sampled fraction is below 1, so the position is snapped exactly to the end.
		transform.position = endPos;
		if (acceptsInput)
			button.AcceptsInput = true;
	}
}
