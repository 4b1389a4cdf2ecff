using UnityEngine;

public class GameMusicManager : MonoBehaviour {

	public static GameMusicManager instance;
	public AudioClip battleMusic;
	private AudioSource audioSource;

	void Awake () {
		instance = this;
		audioSource = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Called by every enemy that starts shooting; only the first call switches the music.
	/// </summary>
	public void changeToBattleMode() {
		if(audioSource.clip != battleMusic) {
			audioSource.clip = battleMusic;
			audioSource.Play();
		}
	}
}
