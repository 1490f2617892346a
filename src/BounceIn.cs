/*
 * Moves an object's local position from rest plus startOffset back to rest with Mathfx.Bounce over
 * length seconds of scaled time, then removes the component. OnEnable records the rest position
 * before Start runs, and OnDisable restores it, so a bounce that is cut short still leaves the
 * object at rest.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Starts at rest plus startOffset and bounces down to rest, using scaled time.
/// </summary>
public class BounceIn : MonoBehaviour {
	public float length = 1f;
	public Vector3 startOffset = new Vector3(0,1,0);
	Vector3 startPosition;

	void OnEnable() {
		startPosition = transform.localPosition;
	}

	void OnDisable() {
		transform.localPosition = startPosition;
	}

	IEnumerator Start () {
		float timer = 0;
		Vector3 offsetPos = startPosition + startOffset;
		while(timer < length) {
			float t = timer/length;
			transform.localPosition = new Vector3(Mathfx.Bounce(offsetPos.x, startPosition.x, t), Mathfx.Bounce(offsetPos.y, startPosition.y, t), Mathfx.Bounce(offsetPos.z, startPosition.z, t));
			timer += Time.deltaTime;
			yield return null;
		}
		Destroy(this);
	}

	/// <summary>
	/// Returns null without adding anything when the object is inactive in the hierarchy; the
	/// length and offset set here are read in Start, which Unity runs after this call returns.
	/// </summary>
	public static BounceIn BounceInTransform(Transform trans, float length, Vector3 startOffset) {
		if(!trans.gameObject.activeInHierarchy) {
			return null;
		}
		BounceIn bounce = trans.gameObject.ReplaceComponent<BounceIn>();
		bounce.length = length;
		bounce.startOffset = startOffset;
		return bounce;
	}
}
