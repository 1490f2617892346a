/*
 * Swaps the ambient sound whenever Court raises its loaded event. The handler is subscribed only
 * while enabled, and the AudioSource is cached in Awake. Each load stops playback, picks a clip by
 * location name and starts it again.
 */
using UnityEngine;

public class AmbientAudio : MonoBehaviour {
	
	public AudioClip[] ambientClips;
	
	AudioSource audio;
	
	
	void OnEnable ()
	{
		Court.loadedCourtEvent += loadedCourtEvent;
	}
	
	void OnDisable ()
	{
		Court.loadedCourtEvent -= loadedCourtEvent;
	}
	
	void Awake ()
	{
		audio = GetComponent<AudioSource>();
	}
	
	void loadedCourtEvent (string locationName)
	{
		audio.Stop();
		
		// Each name maps to index 0 to 3 of ambientClips, so every case needs four clips, and an
		// unknown name falls back to clip 0.
		switch(locationName)
		{
		case("Blades"):
		case("Brooklyn"):
		case("Toronto"):
			audio.clip = ambientClips[0];
			break;
		case("Buenos Aires"):
		case("Oslo"):
		case("Madrid"):
		case("San Diego"):
		case("Miami"):
		case("San Francisco"):
			audio.clip = ambientClips[1];
			break;
		case("Roswell"):
			audio.clip = ambientClips[2];
			break;
		case("San Jose"):
		case("Sydney"):
			audio.clip = ambientClips[3];
			break;
		default:
			audio.clip = ambientClips[0];
			break;
		}
		
		audio.Play();
	}
}
