/*
 * Resets the material color to col every frame, after updates, whenever it differs.
 */
using UnityEngine;

public class ForceColor : MonoBehaviour
{
	public Color col;
	
	void LateUpdate()
	{
		if( GetComponent<Renderer>().material.color != col )
			GetComponent<Renderer>().material.color = col;
	}
}
