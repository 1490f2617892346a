/*
 * Rocks the object about a world-space axis by a Mathfx.PingPong angle within ±maxAngle, always
 * relative to its starting rotation.
 */
using UnityEngine;		  

public class Jitter : MonoBehaviour {
	public float speed = 10; 
	public float maxAngle = 5; 
	public Vector3 axis = Vector3.forward; 
	Quaternion startRotation; 

	void Start () {
		startRotation = transform.rotation; 
	}

	void Update () {
		// Recomputed from startRotation each frame, so no error builds up over time.
		transform.rotation = Quaternion.AngleAxis(Mathfx.PingPong(-maxAngle, maxAngle, Time.timeSinceLevelLoad * speed), axis) * startRotation; 

	}
}
