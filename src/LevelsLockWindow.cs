/*
 * Lock overlay for a group of level buttons: when enabled, it swaps itself for the buttons once
 * gemsCount reaches gemsToUnlock.
 */
using UnityEngine;

public class LevelsLockWindow : MonoBehaviour {

	public GameObject levelButtons;
	public int id;
	public int gemsToUnlock;
	public UILabel priceLabel;

	// Use this for initialization
	void Start () {
		priceLabel.text = gemsToUnlock.ToString()+" Stars";
	}

	void OnEnable () {
		// Having exactly gemsToUnlock stars is enough to unlock.
		if(GameController.instance.gemsCount>=gemsToUnlock){
			levelButtons.SetActive(true);
			gameObject.SetActive(false);
		}
		else{
			levelButtons.SetActive(false);
			gameObject.SetActive(true);
		}
	}
	public void OnClick () {
		
	}
}
