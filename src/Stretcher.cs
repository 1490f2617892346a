using UnityEngine;
using System.Collections;

/// <summary>
/// Starts startWidth times as wide as at rest and springs back to rest width, using unscaled time.
/// </summary>
public class Stretcher : MonoBehaviour {
	public float length = 1f;
	public float startWidth = 1.15f;
	Vector3 restScale;

	void OnEnable() {
		restScale = transform.localScale;
	}

	void OnDisable() {
		transform.localScale = restScale;
	}

	IEnumerator Start () {
		float timer = 0;
		while(timer < length) {
			transform.localScale = new Vector3(restScale.x * Mathfx.Berp(startWidth, 1f, timer/length), restScale.y, restScale.z);
			timer += Utilityx.DeltaTime();
			yield return null;
		}
		Destroy(this);
	}
}
