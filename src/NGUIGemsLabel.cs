/*
 * Refreshes its label with the current gem count each time it is enabled.
 */
using UnityEngine;

public class NGUIGemsLabel : MonoBehaviour {
	
	void OnEnable () {
		GetComponent<UILabel>().text = GameController.instance.gemsCount.ToString();
	}
}
