/*
 * Routes 3D trigger contacts by tag: enemies go to EnemyHit and weapons to WeaponHit; other tags
 * are ignored.
 */
using UnityEngine;

public class PlayerCollider : MonoBehaviour {
	
	void OnTriggerEnter(Collider other){

		if(other.tag == "Enemy"){
			GameController.instance.EnemyHit(other.gameObject.GetComponent<Enemy>());
		}
		else if(other.tag == "Weapon"){
			GameController.instance.WeaponHit(other.gameObject.GetComponent<Weapon>());
		}
	}
}
