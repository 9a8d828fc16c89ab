/*
 * Trigger that sets sideDirection to its own id. It acts on MovingLeftRight enemies and on roaming
 * bosses whose Boss-tagged collider sits under an Enemy.
 */
using UnityEngine;

public class EnemyReflector : MonoBehaviour {

	public int id;
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Enemy")
		{
			if (other.gameObject.GetComponent<Enemy>()!=null && other.gameObject.GetComponent<Enemy>().type==Enemy.EnemyType.MovingLeftRight) 
			other.gameObject.GetComponent<Enemy>().sideDirection = id;
		}
        else if (other.tag == "Boss")
        {
            if (other.GetComponentInParent<Enemy>().bossRoam)
              other.gameObject.GetComponentInParent<Enemy>().sideDirection = id;
        }
	}
}
