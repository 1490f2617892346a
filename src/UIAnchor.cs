/*
 * Moves the object once, at play-mode start, against one edge of the orthographic camera tagged
 * UICamera, then removes this component. When locked, offset is in world units inward from the
 * edge. Otherwise offset is a percentage of the screen size inward from that edge, mapped through
 * ScreenToWorldPoint. Only the coordinate on the anchored axis changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIAnchor : MonoBehaviour {
	
	public AnchorSide anchorSide;
	/// <summary>
	/// True selects Anchor and false selects RelativeAnchor.
	/// </summary>
	public bool locked;

	public float offset;

	void Awake () {
		// ExecuteInEditMode lets Awake run in the editor, but the move and self-destroy happen
		// only in play mode.
		if (Application.isPlaying) {
			if (locked) {
				Anchor();
			}
			else {
				RelativeAnchor();
			}
			Destroy(this);
		}
	}

	void Anchor () {
		Camera uiCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
		Vector3 newPos = Vector3.zero;
		if (anchorSide == AnchorSide.ScreenLeft) {
			// Half the view width is orthographicSize times aspect. For example, camera x 0, size
			// 5, aspect 1.5 and offset 1 give x = -7.5 + 1 = -6.5; ScreenRight gives 6.5.
			newPos = new Vector3( uiCamera.transform.position.x + uiCamera.orthographicSize * uiCamera.aspect * -1 + offset , transform.position.y , transform.position.z );
		}
		else if (anchorSide == AnchorSide.ScreenRight) {
			newPos = new Vector3( uiCamera.transform.position.x + uiCamera.orthographicSize * uiCamera.aspect * 1 + offset * -1 , transform.position.y , transform.position.z );
		}
		else if (anchorSide == AnchorSide.ScreenTop) {
			newPos = new Vector3( transform.position.x , uiCamera.transform.position.y + uiCamera.orthographicSize * 1 + offset * -1 , transform.position.z );
		}
		else if (anchorSide == AnchorSide.ScreenBottom) {
			newPos = new Vector3( transform.position.x , uiCamera.transform.position.y + uiCamera.orthographicSize * -1 + offset , transform.position.z );
		}
		if (transform.position != newPos) {
			transform.position = newPos;
		}
	}

	void RelativeAnchor () {
		Camera uiCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
		// Offset 10 on a 1000-pixel-wide screen gives percent 0.1, so ScreenLeft maps screen x 100
		// and ScreenRight maps screen x 900.
		float percent = offset * .01f;
		Vector3 newPos = Vector3.zero;
		if (anchorSide == AnchorSide.ScreenLeft) {
			newPos = new Vector3(uiCamera.ScreenToWorldPoint(new Vector3(percent * Screen.width,0,0)).x , transform.position.y , transform.position.z );
		}
		else if (anchorSide == AnchorSide.ScreenRight) {
			Vector3 edgeWorldPoint = uiCamera.ScreenToWorldPoint(new Vector3(Screen.width - (percent * Screen.width),0,0));
			newPos = new Vector3( edgeWorldPoint.x , transform.position.y , transform.position.z );
		}
		else if (anchorSide == AnchorSide.ScreenTop) {
			Vector3 edgeWorldPoint = uiCamera.ScreenToWorldPoint(new Vector3(0,Screen.height - (percent * Screen.height),0));
			newPos = new Vector3( transform.position.x , edgeWorldPoint.y , transform.position.z );
		}
		else if (anchorSide == AnchorSide.ScreenBottom) {
			Vector3 edgeWorldPoint = uiCamera.ScreenToWorldPoint(new Vector3(0,(percent * Screen.height),0));
			newPos = new Vector3( transform.position.x , edgeWorldPoint.y , transform.position.z );
		}
		
		if (transform.position != newPos) {
			transform.position = newPos;
		}
	}

}
