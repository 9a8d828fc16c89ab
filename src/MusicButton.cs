/*
 * Toggles music through SoundManager and keeps the on and off sprites matching
 * SoundManager.isMusic.
 */
using UnityEngine;

public class MusicButton : MonoBehaviour {

	public GameObject onSprite;
	public GameObject offSprite;

	
	// Use this for initialization
	void Start () {
		onSprite.SetActive(SoundManager.isMusic);
		offSprite.SetActive(!SoundManager.isMusic);
	}
	public void OnClick () {
		SoundManager.Play(SoundManager.Sounds.Button);
		SoundManager.OnMusic ();
		// The sprites are refreshed after OnMusic so they show the new state.
		onSprite.SetActive(SoundManager.isMusic);
		offSprite.SetActive(!SoundManager.isMusic);
		print("Music is :"+SoundManager.isMusic);
	}
}
