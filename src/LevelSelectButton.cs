/*
 * Level grid button that shows its one-based number, enables itself only when id is at most
 * maxUnlockLevel, shows the stars earned, and starts that level on click.
 */
using UnityEngine;

public class LevelSelectButton : MonoBehaviour {

	public int id;
	public UILabel label;
	public GameObject[] stars;



	// Use this for initialization
	void Start () {
		label.text = (id+1).ToString();
		// Ids above maxUnlockLevel stay disabled; e.g. maxUnlockLevel 3 leaves ids 0 to 3,
		// labelled 1 to 4, enabled.
		if(GameController.instance.maxUnlockLevel<id){
			GetComponent<UIButton>().isEnabled = false;
		}
		else{
			GetComponent<UIButton>().isEnabled = true;
		}
	}

	void OnEnable () {
		if(GameController.instance.maxUnlockLevel<id){
			GetComponent<UIButton>().isEnabled = false;
		}
		else{
			UIButton[] uibuttons = GetComponents<UIButton>();
			for(int i=0;i<uibuttons.Length;i++){
				uibuttons[i].isEnabled = true;
				uibuttons[i].tweenTarget.GetComponent<UISprite>().color = Color.white;
			}
		}

		// The three star objects mirror gems[id,0..2] each time the button is shown.
		stars[0].SetActive(GameController.instance.gems[id,0]);
		stars[1].SetActive(GameController.instance.gems[id,1]);
		stars[2].SetActive(GameController.instance.gems[id,2]);
	}
	public void OnClick () {
		SoundManager.Play(SoundManager.Sounds.Button);
		NGUIController.instance.StartPlay(1);
		GameController.instance.SetupNewLevel(id,false);
	}
}
