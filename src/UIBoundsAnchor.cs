/*
 * Places the object once, at play-mode start, at a percentage along the X extent of another
 * renderer's world bounds, then removes this component.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIBoundsAnchor : MonoBehaviour {

	public AnchorAxis anchorAxis;
	public Renderer anchorRenderer;
	public float percentage;

	void Awake () {
		if (Application.isPlaying) {
			Anchor();
			Destroy(this);
		}
	}

	void Anchor ()
	{
		float percent = percentage * .01f;
		Vector3 newPos = Vector3.zero;
		Bounds bounds = anchorRenderer.bounds;
		if (anchorAxis == AnchorAxis.X) {
			// Mathf.Lerp clamps t to 0..1. For example, bounds x from -2 to 4 with percentage 25
			// give x = -0.5.
			float x = Mathf.Lerp(bounds.min.x,bounds.max.x,percent);
			newPos = new Vector3( x , transform.position.y , transform.position.z );
		}
		if (transform.position != newPos) {
			transform.position = newPos;
		}
	}

}
