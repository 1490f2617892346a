/*
 * Turns the object toward the main camera about the vertical axis only.
 */
using UnityEngine;

public class BillboardOnY : MonoBehaviour
{
	public Vector3 rotOffset;

	private Camera mainCamera;

	private void OnEnable()
	{
		mainCamera = Camera.main;
	}

	private void LateUpdate()
	{
		Vector3 planarVec = mainCamera.transform.position - transform.position;
		// With the camera at (3,5,4) and the object at height 0, the target becomes (3,0,4).
		planarVec.x = planarVec.z = 0;
		
		transform.LookAt(mainCamera.transform.position - planarVec);
		transform.localRotation = transform.localRotation * Quaternion.Euler(rotOffset.x, rotOffset.y, rotOffset.z);
	}
}
