/*
 * Refreshes its label with the current coin count each time it is enabled.
 */
using UnityEngine;

public class NGUICoinsLabel : MonoBehaviour {
	
	void OnEnable () {
		GetComponent<UILabel>().text = GameController.instance.coins.ToString();
	}
}
