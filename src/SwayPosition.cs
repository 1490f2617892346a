/*
 * Moves the object back and forth around its local origin, each axis spanning from minus to plus
 * its range.
 */
using UnityEngine;

public class SwayPosition : MonoBehaviour {

	public float xRange = 0.3f, yRange, zRange;
	public float speed = 1.0f;
	
	void Start () {
	}
	
	void Update () {
		// All three axes share one ping-pong input taken from level time times speed, so they move
		// in step. The y and z ranges default to zero.
		transform.localPosition = new Vector3( Mathfx.Hermite(-xRange, xRange, Mathfx.PingPong(0, 1, Time.timeSinceLevelLoad * speed)), Mathfx.Hermite(-yRange, yRange, Mathfx.PingPong(0, 1, Time.timeSinceLevelLoad * speed)), Mathfx.Hermite(-zRange, zRange, Mathfx.PingPong(0, 1, Time.timeSinceLevelLoad * speed)));
	}
}
