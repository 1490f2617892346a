/*
 * Scales the quad at startup by the UI camera's aspect, keeping a 1.775 width-to-height ratio.
 */
using UnityEngine;

public class FullscreenQuad : SingletonScript<FullscreenQuad>
{
	void Awake()
	{
		Camera uiCamera = GameObject.FindWithTag( "UICamera" ).GetComponent<Camera>();
		
		// At an aspect of 1.333, the scale is about 0.751, so the quad is 1.333 wide and 0.751
		// tall.
		float scale = uiCamera.aspect / 1.775f;
		
		transform.localScale = new Vector3( 1.775f * scale, scale, 1 );
	}
}
