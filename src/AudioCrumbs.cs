using UnityEngine;

/// <summary>
/// Several takes of one sound; each Play picks one at random.
/// </summary>
public class AudioCrumbs : MonoBehaviour {
	public AudioCrumb[] crumbs;

	public void Play () {
		if (crumbs.Length > 0) {
			crumbs[Random.Range(0, crumbs.Length)].Play();
		}
	}
}
