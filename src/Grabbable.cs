/*
 * Lets the player drag this object with touch or mouse. A coroutine waits for input, raycasts
 * against this object's layer only, and starts a grab when the press begins on this object. While
 * grabbed, Update pins the object to the pointer at a fixed depth and zeroes its rigidbody
 * velocity. Releasing ends the grab and broadcasts ClickedButton down the hierarchy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Grabbable : MonoBehaviour {
    bool clicking = false;

    void Start() {
        StartCoroutine(HandleInput());
    }

    IEnumerator HandleInput() {
        Camera mainCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

        while (true) {
            while (!Inputx.InputDown()) { yield return null; }

            Ray touchRay = mainCamera.ScreenPointToRay(Inputx.InputPosition(0));
            // A bit mask with only this object's layer set; for example, layer 8 gives 256.
            LayerMask layerMask = 1 << gameObject.layer;
            RaycastHit hitDetails;

            if (Physics.Raycast(touchRay, out hitDetails, Mathf.Infinity, layerMask)) {
                if (Inputx.InputDownStart(0)) {
                    //clicked the button
                    if (hitDetails.transform.gameObject == gameObject) {
                        InputDown();
                    }
                    else if(clicking) {
                        InputUp(false);
                    }
                }
            }

            while (Inputx.InputDown()) { yield return null; }

            if (clicking) {
                InputUp(true);
            }
        }
    }

    void Update() {
        if (clicking) {
            Camera mainCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
            Vector3 touchPos = Inputx.InputPosition(0);
            // Depth is 4% of the clip range. With near 0.3 and far 1000, the object sits about 40
            // units in front of the camera.
            Vector3 touchWorldPos = mainCamera.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, ((mainCamera.farClipPlane - mainCamera.nearClipPlane) * 0.04f)));
            transform.position = touchWorldPos;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    public virtual void InputDown() {
        clicking = true;
    }

    public virtual void InputUp(bool finished) {
        clicking = false;
        gameObject.BroadcastMessage("ClickedButton", SendMessageOptions.DontRequireReceiver);
    }
}
