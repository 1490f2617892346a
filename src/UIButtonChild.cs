/*
 * Shows or hides this object's renderer when a parent button broadcasts ShowButton or HideButton.
 */
using UnityEngine;

public class UIButtonChild : MonoBehaviour {

	void ShowButton () {
		GetComponent<Renderer>().enabled = true;
	}

	void HideButton () {
		GetComponent<Renderer>().enabled = false;
	}
	
}
