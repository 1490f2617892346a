using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Counts the hotspots a shot is taken on or flies over. A made shot hits them; a miss forgets them.
/// </summary>
public class ShootoutBall : MonoBehaviour {

	private Ball ball;
	private List<Hotspot> passed = new List<Hotspot>();
	private int hotspotsHit;
	private bool inFlight;

	void Awake () {
		ball = GetComponent<Ball>();
	}

	void Update () {
		if (ball.state != Ball.State.Shooting) {
			inFlight = false;
			return;
		}
		// On the shot's first frame the spot the shooter stands on counts, wherever the ball is held.
		foreach (Hotspot spot in FindObjectsOfType(typeof(Hotspot))) {
			if (!passed.Contains(spot) && (spot.Contains(transform.position) || (!inFlight && ball.Owner != null && spot.Contains(ball.Owner.transform.position)))) {
				passed.Add(spot);
			}
		}
		inFlight = true;
	}

	/// <summary>
	/// Hotspots hit by the last made shot; kept until the next shot is made or missed.
	/// </summary>
	public int HotspotsHit () {
		return hotspotsHit;
	}

	/// <summary>
	/// A machine ball is worth 3 over a hotspot and 2 otherwise.
	/// </summary>
	public int PointWorth () {
		return hotspotsHit > 0 ? 3 : 2;
	}

	public void Score () {
		hotspotsHit = 0;
		foreach (Hotspot spot in passed) {
			if (spot != null) {
				spot.Hit();
				hotspotsHit++;
			}
		}
		passed.Clear();
	}

	public void Miss () {
		hotspotsHit = 0;
		passed.Clear();
	}

	public void Reset () {
		Miss();
	}
}
