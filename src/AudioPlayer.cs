/*
 * Creates its own AudioSource on Awake. Each LateUpdate it can follow a camera and match pitch to
 * the time scale. It disables itself once playback stops, and disabling clears the clip.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {

	public bool pitchShift = false;
	public Camera followCamera;
	
	private AudioSource audioSource;
	public AudioSource AudioSource {
		get { return audioSource; }
	}
	
	private void Awake () {
		
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = null;
		audioSource.playOnAwake = false;
		audioSource.maxDistance = 100.0f;
		audioSource.minDistance = 50.0f;
		audioSource.dopplerLevel = 0.0f;
	}
	
	private void OnEnable () {
		if (audioSource) audioSource.enabled = true;
		
	}
	
	private void OnDisable () {
		audioSource.clip = null;
		audioSource.enabled = false;
	}
	
	private void LateUpdate () {
	
		if (pitchShift) {
			// Makes slow motion lower the pitch, so a time scale of 0.5 gives a pitch of 0.5.
			audioSource.pitch = Time.timeScale;
		}
		
		if (followCamera != null)
		{
			transform.position = followCamera.transform.position;
			transform.rotation = followCamera.transform.rotation;
		}
		
		if (!audioSource.isPlaying)
		{
			// Disabling triggers OnDisable, which clears the clip.
			this.enabled = false;
		}
	}
}
