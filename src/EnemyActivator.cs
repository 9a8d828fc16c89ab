using UnityEngine;

public class EnemyActivator : MonoBehaviour {

    /// <summary>
    /// Only Enemy-tagged colliders are activated; Track contacts are ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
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
