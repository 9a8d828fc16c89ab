/*
 * Trigger that passes each collider tagged Enemy to GameController.ActivateEnemy. Colliders tagged
 * Track are ignored.
 */
using UnityEngine;

public class EnemyActivator : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            GameController.instance.ActivateEnemy(other.gameObject.GetComponent<Enemy>());
        }
        else if (other.tag == "Track")
        {
        }
    }
}
