using UnityEngine;
using System.Collections;

/// <summary>
/// Starts at startScale times the rest scale and springs back to rest, using unscaled time.
/// </summary>
public class BerpIn : MonoBehaviour {
	public float length = 1f;
	public float startScale = 0.01f;
	public bool scaleX = true;
	public bool scaleY = true;
	public bool scaleZ = true;
	Vector3 restScale;

	void OnEnable() {
		// A tween that replaces one still running (its Destroy waits for the frame's end) keeps
		// that one's rest scale rather than the scale it was caught at.
		foreach (BerpIn other in GetComponents<BerpIn>()) {
			if (other != this) {
				restScale = other.restScale;
				return;
			}
		}
		restScale = transform.localScale;
	}

	void OnDisable() {
		// Also runs on Destroy, so the object ends exactly at rest.
		transform.localScale = restScale;
	}

	IEnumerator Start () {
		float timer = 0;
		while(timer < length) {
			float s = Mathfx.Berp(startScale, 1f, timer/length);
			transform.localScale = new Vector3(scaleX ? restScale.x * s : restScale.x, scaleY ? restScale.y * s : restScale.y, scaleZ ? restScale.z * s : restScale.z);
			timer += Utilityx.DeltaTime();
			yield return null;
		}
		Destroy(this);
	}

	public static BerpIn BerpInTransform(Transform trans, float length, float startScale) {
		if(!trans.gameObject.activeInHierarchy) {
			return null;
		}
		BerpIn berp = trans.gameObject.ReplaceComponent<BerpIn>();
		berp.length = length;
		berp.startScale = startScale;
		return berp;
	}

	public static void BerpInChildren(Transform trans, float length, float startScale, float offset) {
		BerpInChildren(trans, length, startScale, offset, 0, 1);
	}

	/// <summary>
	/// Counts down, so earlier children take longer.
	/// </summary>
	public static void ReverseBerpInChildren(Transform trans, float length, float startScale, float offset) {
		BerpInChildren(trans, length, startScale, offset, trans.ActiveChildCount() - 1, -1);
	}

	// The n-th active child, counted from first by step, takes length + n * offset.
	static void BerpInChildren(Transform trans, float length, float startScale, float offset, int first, int step) {
		int n = first;
		foreach (Transform child in trans) {
			if(!child.gameObject.activeInHierarchy) {
				continue;
			}
			BerpIn berp = child.gameObject.ReplaceComponent<BerpIn>();
			berp.length = length + n * offset;
			berp.startScale = startScale;
			n += step;
		}
	}
}
