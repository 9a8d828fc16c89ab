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
	/// The Enemy lookup has no effect here; only PlayerHit runs.
	/// </summary>
	void HitBoss (Collider other){
		print ("** Player - Boss HIT");
		
		Enemy t = null;
		if(other.GetComponent<Enemy>()!=null){
			t = other.GetComponent<Enemy>();
		}
		else if(other.GetComponentInParent<Enemy>()!=null){
			t = other.GetComponentInParent<Enemy>();
		}
		GameController.instance.PlayerHit(ID);
	}
	void HitEnemy (Collider other){
		// Boss or enemy colliders may be children, so the parent is searched too.
		Enemy t = null;
		if(other.GetComponent<Enemy>()!=null){
			t = other.GetComponent<Enemy>();
		}
		else if(other.GetComponentInParent<Enemy>()!=null){
			t = other.GetComponentInParent<Enemy>();
		}
		if(t!=null){
			t.Hit();
		}
		print ("++ Player - Enemy HIT    :   "+t);
		// The player is hit even when no Enemy component was found.
		GameController.instance.PlayerHit(ID);
	}

}
