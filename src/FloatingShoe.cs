/*
 * Controls one shoe display: it swaps the texture on every child renderer, starts or stops
 * spinning, and hides the lock.
 */
using UnityEngine;

public class FloatingShoe : MonoBehaviour
{
	public Transform lockTransform;
	public Transform shoesTransform;
	
	public int shoeNum = -1;
	
	public void SetShoeTexture( Texture2D tex )
	{
		Renderer[] renderers = shoesTransform.GetComponentsInChildren<Renderer>();
		foreach( Renderer r in renderers )
		{
			r.material.mainTexture = tex;
		}	
	}
	
	public void DisableSpinning()
	{
		Spinner spinner = shoesTransform.GetComponent<Spinner>();
		if( spinner != null )
			Destroy( spinner );
		
		// The rotation is reset so the shoe rests at its default angle once spinning stops.
		shoesTransform.localRotation = Quaternion.identity;
	}
	
	public void EnableSpinning()
	{
		shoesTransform.localRotation = Quaternion.identity;
		// Each call resets the rotation first, so spinning always starts from the default angle at
		// 60.
		Spinner spinner = shoesTransform.gameObject.AddComponent<Spinner>();
		spinner.speed = 60;
	}
	
	public void Unlock()
	{
		lockTransform.GetComponent<Renderer>().enabled = false;
	}
}
