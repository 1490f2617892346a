using UnityEngine;

/// <summary>
/// A sound the scene hands to a script to play: its clip at its volume and pitch.
/// </summary>
public class AudioCrumb : MonoBehaviour {
	public AudioClip clip;
	public float volume = 1f;
	public float pitch = 1f;

	public void Play () {
		SingletonScript<AudioManager>.i.PlayClip(clip, volume, pitch);
	}
}
