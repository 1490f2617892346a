/*
 * Turns the object to face the main camera after each frame's updates, then adds a fixed local
 * rotation offset.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
	public Vector3 rotOffset;

	private Camera mainCamera;
	
	private void OnEnable()
	{
		mainCamera = Camera.main;
	}
	
	private void LateUpdate()
	{
		transform.LookAt(mainCamera.transform.position);
		transform.localRotation = transform.localRotation * Quaternion.Euler(rotOffset.x, rotOffset.y, rotOffset.z);
	}
}
