using UnityEngine;

public class StretchOnClick : MonoBehaviour {
	/// <summary>
	/// Adds a Stretcher only when none exists, so repeated presses don't stack.
	/// </summary>
	void ButtonUp (bool finished) {
		if(gameObject.GetComponent<Stretcher>() == null) {
			Stretcher str = gameObject.AddComponent<Stretcher>(); 
			str.startWidth = 1.15f; 
			str.length = .25f; 
		}
	}
}
