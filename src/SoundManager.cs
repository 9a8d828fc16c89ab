using UnityEngine;

public class SoundManager : MonoBehaviour {

	public enum Sounds { Button, Damage, DestroyEnemy, DestroyBoss }

	public static SoundManager instance;
	public static bool isSound = true;
	public static bool isMusic = true;

	// One clip a sound, in the order of Sounds.
	public AudioClip[] clips;
	public AudioSource source;
	public AudioSource music;

	void Awake () {
		instance = this;
		isSound = PlayerPrefs.GetInt("SOUND", 1) == 1;
		isMusic = PlayerPrefs.GetInt("MUSIC", 1) == 1;
		music.mute = !isMusic;
	}

	/// <summary>
	/// Plays the sound once, or over and over when loop, while sound is on.
	/// </summary>
	public static void Play (Sounds sound, bool loop = false) {
		if (!isSound) return;
		if (loop) {
			instance.source.clip = instance.clips[(int)sound];
			instance.source.loop = true;
			instance.source.Play();
		}
		else instance.source.PlayOneShot(instance.clips[(int)sound]);
	}

	public static void OnSound () {
		isSound = !isSound;
		PlayerPrefs.SetInt("SOUND", isSound ? 1 : 0);
	}

	public static void OnMusic () {
		isMusic = !isMusic;
		PlayerPrefs.SetInt("MUSIC", isMusic ? 1 : 0);
		instance.music.mute = !isMusic;
	}
}
