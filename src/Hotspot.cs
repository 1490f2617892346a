using UnityEngine;

/// <summary>
/// A ring on the floor. A made shot taken on it or flown over it hits it (see ShootoutBall); a hit
/// hotspot leaves its mode's list and disappears. A powerup hotspot also starts a powerup.
/// </summary>
public class Hotspot : MonoBehaviour {
	public int hotspotNum;
	public float radius = 1.5f;
	public Powerup powerup;

	private bool isPowerup;

	public void Show (bool powerupSpot) {
		isPowerup = powerupSpot;
		Utilityx.SetVisibility(transform, true);
		BerpIn.BerpInTransform(transform, 0.3f, 0.01f);
	}

	/// <summary>
	/// True when pos is over the ring, at any height.
	/// </summary>
	public bool Contains (Vector3 pos) {
		Vector3 flat = pos - transform.position;
		flat.y = 0f;
		return flat.magnitude <= radius;
	}

	public void Hit () {
		if (isPowerup && SingletonScript<PowerupManager>.Exists()) {
			SingletonScript<PowerupManager>.i.Activate(powerup);
		}
		// Each manager ignores the call outside its own mode.
		if (HotspotsGameManager.Exists()) { HotspotsGameManager.i.RemoveHotspot(this); }
		if (AroundTheWorldGameManager.Exists()) { AroundTheWorldGameManager.i.RemoveHotspot(this); }
		if (ShootoutGameManager.Exists()) { ShootoutGameManager.i.RemoveHotspot(this); }
		ScaleOut.ScaleOutTransform(transform, 0.3f, 0f);
		Destroy(gameObject, 0.3f);
	}
}
