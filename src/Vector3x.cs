using UnityEngine;

/// <summary>
/// Mathfx's curves for each axis of a vector.
/// </summary>
public static class Vector3x {

	/// <summary>
	/// Marks "no point", since no real position is infinite.
	/// </summary>
	public static readonly Vector3 Infinity = new Vector3(Mathf.Infinity, Mathf.Infinity, Mathf.Infinity);

	public static Vector3 Hermite (Vector3 start, Vector3 end, float value) {
		return new Vector3(Mathfx.Hermite(start.x, end.x, value), Mathfx.Hermite(start.y, end.y, value), Mathfx.Hermite(start.z, end.z, value));
	}

	public static Vector3 Berp (Vector3 start, Vector3 end, float value) {
		return new Vector3(Mathfx.Berp(start.x, end.x, value), Mathfx.Berp(start.y, end.y, value), Mathfx.Berp(start.z, end.z, value));
	}
}
