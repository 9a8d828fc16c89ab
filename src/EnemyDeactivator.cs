/*
 * Trigger that removes objects leaving play. Enemies go to DeactivateEnemy, and pickups have their
 * tweens killed before going back to their pool.
 */
using UnityEngine;
using Holoville.HOTween;

public class EnemyDeactivator : MonoBehaviour 
{
	void OnTriggerEnter(Collider other)
	{
        if (other.tag == "Enemy")
        {
            GameController.instance.DeactivateEnemy(other.gameObject.GetComponent<Enemy>());
        }
        else if (other.tag == "Powerup")
        {
            HOTween.Kill(other.transform);
            // The pickup pool slot comes from the icon's powerId. Coins always use slot 4.
            GameController.instance.pickupsPool[ other.gameObject.GetComponent<PowerUpIcon>().powerId].ReleaseElement(other.gameObject);
            
        }
        else if (other.tag == "Coin")
        {
            HOTween.Kill(other.transform);
            GameController.instance.pickupsPool[4].ReleaseElement(other.gameObject);
        }
	    // Also catches non-weapon child colliders of an Enemy-tagged parent and deactivates that
	    // parent enemy.
	    if (other.tag!="Weapon" && other.transform.parent && other.transform.parent.tag == "Enemy")
        {
            GameController.instance.DeactivateEnemy(other.transform.parent.gameObject.GetComponent<Enemy>());
        }

     
    }
}
