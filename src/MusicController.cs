/*
 * Starts the required AudioSource only when it is idle, so repeat calls don't restart it; Stop
 * halts it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicController : MonoBehaviour {

	AudioSource musicPlayer;

	void Awake() {
		musicPlayer = GetComponent<AudioSource>();
	}

	public void PlayMenuMusic() {
		if (!musicPlayer.isPlaying) {
			musicPlayer.Play();
		}
	}

	public void Stop() {
		musicPlayer.Stop();
	}
}
