using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays one-shot clips on a pool of AudioPlayers; a player turns itself off when its clip ends and
/// is then reused.
/// </summary>
public class AudioManager : SingletonScript<AudioManager> {

	private List<AudioPlayer> players = new List<AudioPlayer>();

	/// <summary>
	/// Plays at the main camera, so the clip is heard at full volume.
	/// </summary>
	public AudioPlayer PlayClip (AudioClip clip, float volume, float pitch) {
		Vector3 pos = Camera.main != null ? Camera.main.transform.position : transform.position;
		return PlayClipAtPosition(clip, pos, volume, pitch);
	}

	public AudioPlayer PlayClipAtPosition (AudioClip clip, Vector3 position, float volume, float pitch) {
		AudioPlayer player = FreePlayer();
		player.transform.position = position;
		player.enabled = true;
		AudioSource source = player.AudioSource;
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		return player;
	}

	AudioPlayer FreePlayer () {
		foreach (AudioPlayer p in players) {
			if (p != null && !p.enabled) {
				return p;
			}
		}
		GameObject g = new GameObject("AudioPlayer");
		g.transform.parent = transform;
		AudioPlayer player = g.AddComponent<AudioPlayer>();
		players.Add(player);
		return player;
	}
}
