/*
 * Runs a two-part screen wipe. SwipeToBlack slides the black panel from its start position to the
 * midpoint between start and end. SwipeFromBlack slides it from that midpoint on to the end. Each
 * plays its own sound and returns the running coroutine so callers can yield on it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Swiper : SingletonScript<Swiper> {

	private Vector3 startPosition;
	private Vector3 endPosition;
	private Vector3 middlePosition;

	public Transform blackTransform;
	public Transform endTransform;

  private Renderer backgroundRend;
  private Renderer endRend;

	/// <summary>
	/// Both transforms must be assigned before Awake: their scene positions define the wipe path,
	/// and both renderers start hidden.
	/// </summary>
	void Awake () {
		startPosition = blackTransform.position;
		endPosition = endTransform.position;

	  backgroundRend = blackTransform.GetComponent<Renderer>();
	  endRend = endTransform.GetComponent<Renderer>();

		backgroundRend.enabled = false;
		endRend.enabled = false;
		
		middlePosition = Vector3.Lerp(startPosition, endPosition, 0.5f);
	}

	public Coroutine SwipeToBlack() {
  	SingletonScript<UIManager>.i.PlaySound( UISound.Swipe );
		return StartCoroutine( SwipeHelper( startPosition, middlePosition ) );
	}

	public Coroutine SwipeFromBlack() {
  	SingletonScript<UIManager>.i.PlaySound( UISound.SwipeAlt );
		return StartCoroutine( SwipeHelper( middlePosition, endPosition ) );
	}

	/// <summary>
	/// Moves in a straight line over 0.5 seconds with the panel shown. Because the last frame's
	/// fraction stays below 1, it then snaps exactly to b and hides the panel again.
	/// </summary>
	IEnumerator SwipeHelper( Vector3 a, Vector3 b ) {
		float timer = 0.0f;
		float length = 0.5f;

	  backgroundRend.enabled = true;

		while(timer < length)
		{
		  blackTransform.position = Vector3.Lerp( a, b, timer / length );

			timer += Time.deltaTime;
			yield return null;
		}

	  blackTransform.position = b;
	  backgroundRend.enabled = false;
	}
}
