using UnityEngine;
using System.Collections;

public class GameMusicScript : MonoBehaviour {

	public AudioSource pauseMusic;
	AudioSource music;

	void Awake () {
		music = GetComponent<AudioSource>();
	}

	// play game music if not playing
	public void StartMusic () {
		if (!music.isPlaying) {
			music.Play();
		}
	}

	// fade pause music in, game music down
	public IEnumerator StartPauseMusic () {
		pauseMusic.volume = 0;
		pauseMusic.Play();
		while (pauseMusic.volume < 1) {
			pauseMusic.volume += 2 * Time.deltaTime;
			music.volume = 1 - pauseMusic.volume;
			yield return null;
		}
	}

	// fade pause music out, game music up
	public IEnumerator StopPauseMusic () {
		while (pauseMusic.volume > 0) {
			pauseMusic.volume -= 2 * Time.deltaTime;
			music.volume = 1 - pauseMusic.volume;
			yield return null;
		}
		pauseMusic.Stop();
	}
}
