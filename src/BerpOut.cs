using UnityEngine;
using System.Collections;

/// <summary>
/// Springs from the rest scale out to endScale times it, using unscaled time, then puts the rest
/// scale back as it ends.
/// </summary>
public class BerpOut : MonoBehaviour {
	public float length = 1f;
	public float endScale = 1.5f;
	Vector3 restScale;

	void OnEnable() {
		// A tween that replaces one still running (its Destroy waits for the frame's end) keeps
		// that one's rest scale rather than the scale it was caught at.
		foreach (BerpOut other in GetComponents<BerpOut>()) {
			if (other != this) {
				restScale = other.restScale;
				return;
			}
		}
		restScale = transform.localScale;
	}

	void OnDisable() {
		transform.localScale = restScale;
	}

	IEnumerator Start () {
		float timer = 0;
		while(timer < length) {
			transform.localScale = restScale * Mathfx.Berp(1f, endScale, timer/length);
			timer += Utilityx.DeltaTime();
			yield return null;
		}
		Destroy(this);
	}

	public static BerpOut BerpOutTransform(Transform trans, float length, float endScale) {
		if(!trans.gameObject.activeInHierarchy) {
			return null;
		}
		BerpOut berp = trans.gameObject.ReplaceComponent<BerpOut>();
		berp.length = length;
		berp.endScale = endScale;
		return berp;
	}
}
