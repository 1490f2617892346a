using UnityEngine;
using System.Collections;

/// <summary>
/// A scratch-off card on the reward screen. Holding a touch on it for scratchTime wears the cover
/// off: the first touch disables the other cards, and a worn card tells the screen it is chosen.
/// </summary>
public class ScratchOffItem : MonoBehaviour {
	public Renderer plane;
	public float scratchTime = 0.6f;

	private bool disabled;

	public void Show () {
		disabled = false;
		Utilityx.SetVisibility(transform, true);
		StopAllCoroutines();
		StartCoroutine(ScratchHelper());
	}

	public void Hide () {
		StopAllCoroutines();
		Utilityx.SetVisibility(transform, false);
	}

	public void Disable () {
		disabled = true;
		StopAllCoroutines();
	}

	public void HidePlane () {
		plane.enabled = false;
	}

	IEnumerator ScratchHelper () {
		// No scratch counts until the screen has laid its prizes out under the cards.
		while (System.Array.Exists(SingletonScript<RewardScreen>.i.rewardTransforms, t => t.childCount == 0)) {
			yield return null;
		}
		Camera cam = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
		float scratched = 0f;
		while (scratched < scratchTime) {
			RaycastHit hit;
			if (!disabled && Inputx.InputDown() && Physics.Raycast(cam.ScreenPointToRay(Inputx.InputPosition(0)), out hit, Mathf.Infinity, 1 << gameObject.layer) && hit.transform == transform) {
				if (scratched == 0f) {
					SingletonScript<RewardScreen>.i.DisableOthers(this);
					GetComponent<AudioSource>().Play();
				}
				scratched += Utilityx.DeltaTime();
			}
			yield return null;
		}
		GetComponent<AudioSource>().Stop();
		HidePlane();
		SingletonScript<RewardScreen>.i.Finished(this);
	}
}
