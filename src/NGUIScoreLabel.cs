/*
 * Shows the best high score in metres each time the label is enabled.
 */
using UnityEngine;

public class NGUIScoreLabel : MonoBehaviour {
	
	void OnEnable () {
		GetComponent<UILabel>().text = "HighScore: "+GameController.instance.maxHighScore+" m";
	}
}
