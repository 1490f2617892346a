/*
 * A tap on this object's collider, found by a raycast from UICamera against its own layer, opens
 * the touch keyboard seeded with the current CCText. While the keyboard is open, the typed text,
 * cut to 15 characters, is copied into the text every 0.05 seconds. When the keyboard closes, the
 * final string goes to target through messageName. The input coroutine starts only through Show or
 * by setting Editable to true.
 */
using UnityEngine;
using System.Collections;

public class UIEditableText : MonoBehaviour {

	public GameObject 	target;
	public string 		messageName;

	bool 		inputtingText;

	CCText 		textMesh;
	
	Camera 		raycastCamera;
	
	bool 		editable = true;
	public bool Editable {
		get {
			return editable;
		}
		set {
			editable = value;
			if (editable) {
				StartCoroutine("HandleInput");
				GetComponent<Collider>().enabled = true;
			}
			else {
				StopCoroutine("HandleInput");
				GetComponent<Collider>().enabled = false;
			}
		}	
	}

	public Camera RaycastCamera
	{
		set {
			raycastCamera = value;
		}
		get {
			return raycastCamera;
		}
	}

	void Awake () {
		raycastCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
		textMesh = GetComponent<CCText>();
	}

	IEnumerator HandleInput () {
		yield return new WaitForSeconds(0.3f);
		while (true) {
			// Waits while there is no press or editing is off.
			while (!Inputx.InputDown() || !editable) {
				yield return null;
			}
			if (Inputx.InputDown()) {
			    Ray touchRay = raycastCamera.ScreenPointToRay(Inputx.InputPosition(0));
			    LayerMask layerMask = (1 << gameObject.layer);
			    RaycastHit hitDetails;
			    if (Physics.Raycast(touchRay, out hitDetails, Mathf.Infinity, layerMask))
				{
					// The keyboard opens on the press itself, not on release.
					if (hitDetails.transform.gameObject == gameObject) {
						InputUp(true);
					}
				}					
				yield return null;
			}

			// While the mouse is down we are still in here.
			while (Inputx.InputDown()) {
				yield return null;
			}
		}
	}

	public virtual void Show () {
		StartCoroutine("HandleInput");	
		Utilityx.SetVisibility(transform,true);
		GetComponent<Collider>().enabled = true;
	}

	public virtual void Hide () {
		StopCoroutine("HandleInput");
		Utilityx.SetVisibility(transform,false);
		GetComponent<Collider>().enabled = false;
	}


	void InputUp (bool finished) {
		// Prevents a second keyboard from opening while one is active.
		if (!inputtingText) {
			StartCoroutine(InputTextHelper());	
		}
	}

	IEnumerator InputTextHelper () {
		TouchScreenKeyboard keyboard = TouchScreenKeyboard.Open(textMesh.Text, TouchScreenKeyboardType.ASCIICapable);
		inputtingText = true;
		string typed = textMesh.Text;
		while (keyboard.active) {
			// For example, 20 typed characters keep only the first 15.
			if (keyboard.text.Length <= 15) {
				// If so just use what the user typed.
				typed = keyboard.text;
			}
			else {
				// If not we will cut off the excess characters.
				typed = keyboard.text.Substring(0,15);	
			}
			// A row another tab has taken over keeps its own text.
			if (editable) {
				textMesh.Text = typed;
			}
			yield return new WaitForSeconds(0.05f);
		}
		// The string is sent even if Editable was turned off meanwhile, since typed keeps
		// following the keyboard.
		if (target != null) {
			target.SendMessage(messageName,typed, SendMessageOptions.RequireReceiver);
		}
		inputtingText = false;
	}

}
