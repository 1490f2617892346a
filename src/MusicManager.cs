using UnityEngine;

/// <summary>
/// Plays the music track on its own source. Music on or off is saved in PlayerPrefs and starts on.
/// </summary>
public class MusicManager : SingletonScript<MusicManager> {
	public AudioClip musicClip;
	public AudioClip intenseClip;

	private AudioSource source;
	private AudioClip previousClip;

	public bool MusicOn {
		get { return PlayerPrefs.GetInt("MusicOn", 1) == 1; }
	}

	void Awake () {
		source = gameObject.AddComponent<AudioSource>();
		source.loop = true;
		source.playOnAwake = false;
	}

	public void Toggle () {
		PlayerPrefs.SetInt("MusicOn", MusicOn ? 0 : 1);
		if (MusicOn) {
			source.Play();
		} else {
			source.Stop();
		}
	}

	public void PlayMusic () {
		PlayTrack(musicClip);
	}

	/// <summary>
	/// The level-up track.
	/// </summary>
	public void PlayIntense () {
		PlayTrack(intenseClip);
	}

	/// <summary>
	/// Switches to clip; RevertTrack goes back to the track before it (never the level-up track), or
	/// to the music once it has.
	/// </summary>
	public void PlayTrack (AudioClip clip) {
		if (clip != source.clip && source.clip != intenseClip) {
			previousClip = source.clip;
		}
		Play(clip);
	}

	public void RevertTrack () {
		AudioClip clip = previousClip != null ? previousClip : musicClip;
		// Going back to the track that is playing, as a screen that was not up does, leaves it playing on.
		if (clip != source.clip || !source.isPlaying) {
			Play(clip);
		}
		previousClip = null;
	}

	void Play (AudioClip clip) {
		source.clip = clip;
		if (MusicOn) {
			source.Play();
		}
	}

	public void StopMusic () {
		source.Stop();
	}
}
