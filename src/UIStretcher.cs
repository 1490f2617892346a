/*
 * Adjusts the object's X scale once for the main camera's aspect, then removes itself.
 */
using UnityEngine;

public class UIStretcher : MonoBehaviour {
	
	public StretchAxis stretchAxis;

	void Awake () {
		Stretch();
		Destroy(this);
	}

	void Stretch () {
		float baseAspect = 1.5f;
		float currentAspect = Camera.main.aspect;
		float aspectDifference = baseAspect - currentAspect;
		if (stretchAxis == StretchAxis.X) {
			// Half the aspect gap is applied, so a 16:9 aspect gives 1 + 0.139 = 1.139 and 4:3
			// gives about 0.917.
			transform.localScale = new Vector3(transform.localScale.x * (1 - aspectDifference*.5f) , transform.localScale.y , transform.localScale.z );
		}
	}
}
