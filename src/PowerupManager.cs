using UnityEngine;

/// <summary>
/// Holds the running powerup; without one, scores count once.
/// </summary>
public class PowerupManager : SingletonScript<PowerupManager> {

	private Powerup active;
	private float endTime;

	public void Activate (Powerup pu) {
		active = pu;
		endTime = Time.time + pu.duration;
		if (PowerupUI.Exists()) {
			PowerupUI.i.Show(pu);
		}
	}

	public float ScoreMultiplier () {
		if (active == null || Time.time >= endTime) {
			return 1f;
		}
		return active.scoreMultiplier;
	}
}
