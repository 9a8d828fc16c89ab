/*
 * Player part that reports contacts with enemies and bosses to GameController.PlayerHit, passing
 * its own ID.
 */
using UnityEngine;

public class PlayerID : MonoBehaviour {

	public int ID;

	public SpriteRenderer shield;

	void OnTriggerEnter(Collider other){
		if(other.tag == "Enemy"){
			HitEnemy(other);
		}
		else if(other.tag == "Boss"){
			
			HitBoss(other);
		}
	}

	/// <summary>
	/// A boss contact only calls PlayerHit; nothing is applied to the boss here.
	/// </summary>
	void HitBoss (Collider other){
		print ("** Player - Boss HIT");
		
		Enemy enemy = null;
		if(other.GetComponent<Enemy>()!=null){
			enemy = other.GetComponent<Enemy>();
		}
		else if(other.GetComponentInParent<Enemy>()!=null){
			enemy = other.GetComponentInParent<Enemy>();
		}
		GameController.instance.PlayerHit(ID);
	}
	/// <summary>
	/// An Enemy is searched for on the collider first, then on its parents; if one is found it
	/// takes a hit, and the player is hit either way.
	/// </summary>
	void HitEnemy (Collider other){
		Enemy enemy = null;
		if(other.GetComponent<Enemy>()!=null){
			enemy = other.GetComponent<Enemy>();
		}
		else if(other.GetComponentInParent<Enemy>()!=null){
			enemy = other.GetComponentInParent<Enemy>();
		}
		if(enemy!=null){
			enemy.Hit();
		}
		print ("++ Player - Enemy HIT    :   "+enemy);
		GameController.instance.PlayerHit(ID);
	}

}
