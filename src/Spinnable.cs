using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Spinnable : MonoBehaviour {

	bool clicking;
	Vector3 inputStartPos;
	Vector3 startRot;

    void OnEnable() {
		StartCoroutine("HandleInput");
    }

	/// <summary>
	/// Waits for a press, and starts a drag only when the first hit on this object's layer is this
	/// object.
	/// </summary>
	IEnumerator HandleInput() {
		Camera mainCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

		while (true) {
			while (!Inputx.InputDown()) {
				yield return null;
			}

			Ray touchRay = mainCamera.ScreenPointToRay(Inputx.InputPosition(0));
			// Only this object's layer is tested, so objects on other layers in front never block
			// the pick.
			LayerMask layerMask = 1 << gameObject.layer;
			RaycastHit hitDetails;

			// InputDownStart(0) means only a fresh press can start a drag. A hit on another object
			// of the same layer ends a drag that is still running.
			if (Physics.Raycast(touchRay, out hitDetails, Mathf.Infinity, layerMask) && Inputx.InputDownStart(0)) {
				if (hitDetails.transform.gameObject == gameObject) {
					InputDown();
				} else if (clicking) {
					InputUp(false);
				}
			}

			//Wait for the player to let up, so we don't double-click something in the menu suddenly
			while (Inputx.InputDown()) {
				yield return null;
			}

			//Player let up, so do the player let up function in case we are still clicking
			if (clicking) {
				InputUp(true);
			}
		}
	}

	void Update () {
		if (clicking && Inputx.InputDown()) {
			// Horizontal drag turns -0.4 degrees per pixel, so dragging 100 pixels right turns -40
			// degrees. Only the y angle is kept; x and z are reset to 0.
			float yawDelta = (Inputx.InputPosition(0).x - inputStartPos.x) * -0.4f;
			transform.rotation = Quaternion.Euler(0.0f, startRot.y + yawDelta, 0.0f);
		}
	}

	public virtual void InputDown() {
		clicking = true;
		inputStartPos = Inputx.InputPosition(0);
		startRot = transform.rotation.eulerAngles;
	}

	public virtual void InputUp(bool finished = false) {
		clicking = false;
		// ClickedButton goes out on every release and on a cancelled drag; having no receiver is
		// allowed.
		gameObject.BroadcastMessage("ClickedButton", SendMessageOptions.DontRequireReceiver);
	}

}
