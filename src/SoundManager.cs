using UnityEngine;

/// <summary>
/// Loops the music of each screen on one AudioSource and plays one-shot sounds on another; one
/// instance is kept across scenes.
/// </summary>
public class SoundManager : MonoBehaviour {
	public static SoundManager Instance;
	public AudioSource musicSource;
	public AudioSource soundSource;
	// Music: 0 menu, 1 race, 2 cut scene. Sounds: 0 click, 1 fail, 2 complete, 5 typing tick.
	public AudioClip[] musicClips;
	public AudioClip[] soundClips;

	void Awake () {
		if (Instance != null) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void PlayMusic (int clipID) {
		musicSource.clip = musicClips [clipID];
		musicSource.loop = true;
		musicSource.Play ();
	}

	public void PlaySound (int clipID) {
		soundSource.PlayOneShot (soundClips [clipID]);
	}
}
