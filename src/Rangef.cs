using UnityEngine;

/// <summary>
/// A span of floats from min to max; min may be the larger, and Lerp then runs downwards.
/// </summary>
[System.Serializable]
public struct Rangef {
	public float min;
	public float max;

	public Rangef (float min, float max) {
		this.min = min;
		this.max = max;
	}

	public float center {
		get { return (min + max) * 0.5f; }
	}

	public float random {
		get { return Random.Range(min, max); }
	}

	public float Lerp (float t) {
		return Mathf.Lerp(min, max, t);
	}

	public float Clamp (float value) {
		return Mathf.Clamp(value, Mathf.Min(min, max), Mathf.Max(min, max));
	}
}
