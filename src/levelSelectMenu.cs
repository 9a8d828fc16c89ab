/*
 * Sets the shared NGUIController animator's "Game" trigger on enable and its "Menu" trigger on
 * disable.
 */
using UnityEngine;

public class levelSelectMenu : MonoBehaviour {
	void OnEnable()
	{
		NGUIController.instance.anim.SetTrigger("Game");
	}
	void OnDisable()
	{
		NGUIController.instance.anim.SetTrigger("Menu");
	}
}
