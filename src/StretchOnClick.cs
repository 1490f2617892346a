/*
 * Adds a short Stretcher to this object on ButtonUp, unless one is already running.
 */
using UnityEngine;

public class StretchOnClick : MonoBehaviour {
	void ButtonUp (bool finished) {
		if(gameObject.GetComponent<Stretcher>() == null) {
			Stretcher stretcher = gameObject.AddComponent<Stretcher>(); 
			stretcher.startWidth = 1.15f; 
			stretcher.length = .25f; 
		}
	}
}
