/*
 * Destroys this object at start whenever the quality level is two or lower.
 */
using UnityEngine;

public class GodRays : MonoBehaviour {
	void Start() {
		if (QualitySettings.GetQualityLevel() <= 1) {
			Destroy(gameObject);
		}
		if (QualitySettings.GetQualityLevel() <= 2) {
			Destroy(gameObject);
		}

	}
}
