using UnityEngine;

/// <summary>
/// An obstacle in hotspots: a player who runs into it is stunned and loses the ball in his hands.
/// </summary>
public class Cone : MonoBehaviour {

	void OnTriggerEnter (Collider col) {
		Player p = col.GetComponent<Player>();
		if (p != null) {
			p.Stun(p.transform.position - transform.position);
		}
	}

	public void Die () {
		ScaleOut.ScaleOutTransform(transform, 0.3f, 0f);
		Destroy(gameObject, 0.3f);
	}
}
