/*
 * Scales the object once by 1 minus (1.5 minus the main camera's aspect), then removes itself; a
 * 4:3 aspect gives about 0.833.
 */
using UnityEngine;

public class UIScaler : MonoBehaviour {

	void Awake () {
		float baseAspect = 1.5f;
		float currentAspect = Camera.main.aspect;
		float aspectDifference = baseAspect - currentAspect;
		transform.localScale = transform.localScale * (1-aspectDifference);
		Destroy(this);
	}
}
