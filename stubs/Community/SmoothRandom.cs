// Stand-in for the community SmoothRandom script: smooth noise in 0..1 on each axis that drifts with time at the
// given speed.
using UnityEngine;

public static class SmoothRandom
{
	public static Vector3 GetVector3(float speed) {
		float t = Time.time * speed;
		return new Vector3(Noise(t, 11), Noise(t, 37), Noise(t, 71));
	}

	// Cosine-blended values at whole steps of t, each from a hash of its step and the axis seed.
	static float Noise(float t, int seed) {
		int i = Mathf.FloorToInt(t);
		float f = t - i, w = (1 - Mathf.Cos(f * Mathf.PI)) * 0.5f;
		return Mathf.Lerp(Hash(i, seed), Hash(i + 1, seed), w);
	}
	static float Hash(int n, int seed) {
		unchecked {
			uint h = (uint)(n * 374761393 + seed * 668265263);
			h = (h ^ (h >> 13)) * 1274126177;
			return (h ^ (h >> 16)) / (float)uint.MaxValue;
		}
	}
}
