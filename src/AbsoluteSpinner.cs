using UnityEngine;

/// <summary>
/// Spins about its own position around a world axis, in degrees per unscaled second.
/// </summary>
public class AbsoluteSpinner : MonoBehaviour {
	public float speed = 1;
	public Vector3 spinAxis = Vector3.up;

	void Update () {
		transform.RotateAround(transform.position, spinAxis, speed * Utilityx.DeltaTime());
	}
}
