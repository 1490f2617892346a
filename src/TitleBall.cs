/*
 * Keeps a title-screen ball fixed to its owner's BallTransform every LateUpdate. It places the
 * ball's shadow on the surface below it on layer 10 and fades the shadow as the ball rises.
 * DelayVisibility pauses the position following for two frames.
 */
using UnityEngine;
using System.Collections;

public class TitleBall : MonoBehaviour {

	private Ball ball;
	
	private bool delayVisibility;

	private void Awake(){
		ball = GetComponent<Ball>();
		gameObject.tag = "Untagged";
	}

	public void DelayVisibility () {
		StartCoroutine (DelayVisibilityHelper ());
	}

	private IEnumerator DelayVisibilityHelper () {
		delayVisibility = true;
		yield return null;
		yield return null;
		delayVisibility = false;
	}

	private void LateUpdate () {
		Player player = ball.Owner;
		
		if(!delayVisibility) {
			transform.position = player.BallTransform.position;
			transform.rotation = player.BallTransform.rotation;
		}

		// Raycast down to see if we have a place to put the shadow.

		Ray ray = new Ray (transform.position, -Vector3.up);
		RaycastHit hit;
		// A bitmask that lets the raycast hit only layer 10.
		LayerMask layerMask = 1 << 10;
		Transform shadowTran = ball.shadowTransform;

		if (Physics.Raycast (ray, out hit, Mathf.Infinity, layerMask)) {
			shadowTran.position = hit.point + Vector3.up*0.1f;
			shadowTran.rotation = Quaternion.LookRotation (hit.normal) * Quaternion.AngleAxis (90, Vector3.right);
			// The shadow is opaque white at y = -6, fully transparent at y = 4, and half faded at
			// y = -1.
			shadowTran.GetComponent<Renderer>().material.color = Color.Lerp (Color.white, new Color (1, 1, 1, 0), Mathf.InverseLerp (-6f, 4f, transform.position.y));
		}
	}
}
