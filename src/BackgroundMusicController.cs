/*
 * Keeps one music object alive across scene loads: the first instance registers its audio source
 * with SoundManager and survives, and any later copy destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BackgroundMusicController : MonoBehaviour{
	public AudioSource audioSource;
	static bool initialized = false;

	void Awake () {
		if (initialized) {
			Destroy (gameObject);
		} else {
			initialized = true;
			SoundManager.addMusic (audioSource);
			DontDestroyOnLoad (gameObject);
		}
	}
}
