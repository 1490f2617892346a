/*
 * Store slot holding a dunk id, with its Lock and Logo children found by name in Awake.
 */
using UnityEngine;

public class FloatingItem : MonoBehaviour
{
	[HideInInspector] public Transform lockTransform;
	[HideInInspector] public Transform logoTransform;
	/// <summary>
	/// Stays -1 until a screen assigns an id.
	/// </summary>
	[HideInInspector] public int id = -1;

	void Awake()
	{
		lockTransform = transform.Find("Lock");
		logoTransform = transform.Find("Logo");
	}

	public void DisableSpinning()
	{
		var pulse = transform.GetComponent<Pulse>();

		if (pulse != null)
			Destroy(pulse);
	}

	public void EnableSpinning()
	{
		// Each call adds another Pulse; DisableSpinning removes one found.
		var pulse = gameObject.AddComponent<Pulse>();

		pulse.maxScale = 1.16f;
		pulse.length = 2.0f;
	}

	public void Unlock()
	{
		lockTransform.GetComponent<Renderer>().enabled = false;
	}
}
