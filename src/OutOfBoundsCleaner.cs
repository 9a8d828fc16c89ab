/*
 * Hands any weapon that enters this 2D trigger to GameController.ClearWeps.
 */
using UnityEngine;

public class OutOfBoundsCleaner : MonoBehaviour {
	
	void OnTriggerEnter2D(Collider2D other){

		if(other.tag == "Weapon"){
			GameController.instance.ClearWeps(other.gameObject.GetComponent<Weapon>());
		}
	}
}
