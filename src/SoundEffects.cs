/*
 * Keeps the last awakened instance in a static field so scripts can play a clip on this object's
 * AudioSource, each call replacing the previous clip.
 */
using UnityEngine;

public class SoundEffects : MonoBehaviour {

	public static SoundEffects instance;
	public AudioClip buttonClick;
	public AudioClip winMenu;
	public AudioClip headShotShout;
	private AudioSource audioSource;

	void Awake () {
		instance = this;
		audioSource = GetComponent<AudioSource>();
	}

	public void playSound(AudioClip clip) {
		audioSource.clip = clip;
		audioSource.Play();
	}
}
