/*
 * On Awake, sets the world height to 0.01 and keeps x and z.
 */
using UnityEngine;

public class AutoZeroYPosition : MonoBehaviour {

	private void Awake () {
		transform.position = new Vector3(transform.position.x, 0.01f, transform.position.z);
	}
}
