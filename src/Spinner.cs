/*
 * Spins an object forever about its own spinAxis, through its own position, at speed degrees per
 * second.
 */
using UnityEngine;
using System.Collections;

public class Spinner : MonoBehaviour {
	public float speed = 1; // DEGREES PER SECOND
	public bool scalesWithTime = true; 
	public Vector3 spinAxis = Vector3.up; 

	void Start () {
		StartCoroutine(SpinHelper()); // start spinning
	}
	
	IEnumerator SpinHelper () {
		while(true) {
			float delta = Time.deltaTime; 
			if(scalesWithTime) {
				// Dividing by timeScale keeps real-time pace; with the flag off, the spin slows
				// with the game.
				delta = Time.deltaTime/Time.timeScale; 
			}
			// spinAxis is given in local space and converted to world space each frame, so it
			// follows the object's rotation.
			transform.RotateAround(transform.position, transform.TransformDirection(spinAxis), speed * delta); 
			yield return null; 
		}
	}
}
