using UnityEngine;

public class BillboardOnY : MonoBehaviour
{
	public Vector3 rotOffset;

	private Camera mcamera;

	private void OnEnable()
	{
		mcamera = Camera.main;
	}

	private void LateUpdate()
	{
		Vector3 planarVec = mcamera.transform.position - transform.position;
		// Only the height difference is kept. Subtracting it gives a target at the sprite's own
		// height, so it turns about the vertical axis only and stays upright.
		planarVec.x = planarVec.z = 0;
		
		transform.LookAt(mcamera.transform.position - planarVec);
		transform.localRotation = transform.localRotation * Quaternion.Euler(rotOffset.x, rotOffset.y, rotOffset.z);
	}
}
