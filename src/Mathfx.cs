using UnityEngine;

/// <summary>
/// Easing curves from start to end as value goes from 0 to 1, and small integer and random helpers.
/// </summary>
public static class Mathfx {

	/// <summary>
	/// Eases in and out: flat at both ends.
	/// </summary>
	public static float Hermite (float start, float end, float value) {
		value = Mathf.Clamp01(value);
		return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
	}

	/// <summary>
	/// Eases in: slow at the start, fastest at the end.
	/// </summary>
	public static float Coserp (float start, float end, float value) {
		return Mathf.Lerp(start, end, 1.0f - Mathf.Cos(Mathf.Clamp01(value) * Mathf.PI * 0.5f));
	}

	/// <summary>
	/// Springs past end and settles back on it by value 1.
	/// </summary>
	public static float Berp (float start, float end, float value) {
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}

	/// <summary>
	/// Falls from start to end and bounces on end, smaller each time, landing by value 1.
	/// </summary>
	public static float Bounce (float start, float end, float value) {
		value = Mathf.Clamp01(value);
		float t;
		if (value < 1f / 2.75f) {
			t = 7.5625f * value * value;
		} else if (value < 2f / 2.75f) {
			value -= 1.5f / 2.75f;
			t = 7.5625f * value * value + 0.75f;
		} else if (value < 2.5f / 2.75f) {
			value -= 2.25f / 2.75f;
			t = 7.5625f * value * value + 0.9375f;
		} else {
			value -= 2.625f / 2.75f;
			t = 7.5625f * value * value + 0.984375f;
		}
		return start + (end - start) * t;
	}

	public static float Lerp (float start, float end, float value) {
		return Mathf.Lerp(start, end, value);
	}

	/// <summary>
	/// Goes from min to max and back as t grows by 1 each way.
	/// </summary>
	public static float PingPong (float min, float max, float t) {
		return Mathf.Lerp(min, max, Mathf.PingPong(t, 1f));
	}

	/// <summary>
	/// Wraps value into 0 to length - 1, negatives included: -1 wraps to length - 1.
	/// </summary>
	public static int Repeat (int value, int length) {
		return ((value % length) + length) % length;
	}

	/// <summary>
	/// Wraps value into min to max, both included: max + 1 wraps to min. An empty range gives min.
	/// </summary>
	public static int RepeatRange (int value, int min, int max) {
		if (max < min) {
			return min;
		}
		return min + Repeat(value - min, max - min + 1);
	}

	/// <summary>
	/// A value between min and max, made negative half the time.
	/// </summary>
	public static float RandomSign (float min, float max) {
		float value = Random.Range(min, max);
		return Random.value < 0.5f ? -value : value;
	}

	/// <summary>
	/// True when value lies between a and b, in either order, ends included.
	/// </summary>
	public static bool Between (float value, float a, float b) {
		return value >= Mathf.Min(a, b) && value <= Mathf.Max(a, b);
	}

	/// <summary>
	/// The index of the point nearest to pos, or -1 when there are none.
	/// </summary>
	public static int FindClosestPoint (Vector3 pos, Vector3[] points) {
		int closest = -1;
		float closestSqr = Mathf.Infinity;
		for (int n = 0; n < points.Length; n++) {
			float sqr = (points[n] - pos).sqrMagnitude;
			if (sqr < closestSqr) {
				closestSqr = sqr;
				closest = n;
			}
		}
		return closest;
	}
}
