using UnityEngine;
using Holoville.HOTween;

public class Weapon : MonoBehaviour {

	// 0 an enemy's, 1 the player's, 2 a boss's chase shot.
	public int owner;
	// 1 for a boss chase shot.
	public int state;
	// A destroyed laser stays off until its enemy's ResetLaser.
	public bool laserOff;
	public float speed = 6;

	Vector3 direction;

	// A laser is the Weapon child of a Laser enemy; it is not pooled.
	bool isLaser { get { return GetComponentInParent<Enemy>() != null; } }

	/// <summary>
	/// An enemy shot with no tween (Aimming) flies on toward the pad nearest when it was fired.
	/// </summary>
	void Update () {
		if (owner != 0 || isLaser || HOTween.IsTweening(transform)) return;
		if (direction.magnitude == 0)
			direction = (GameController.instance.NearestPad(transform.position) - transform.position).normalized;
		transform.position += direction * speed * Time.deltaTime;
	}

	void OnDisable () {
		direction = Vector3.zero;
	}

	void OnTriggerEnter (Collider other) {
		if (owner != 1 && other.tag == "Player" && !laserOff) {
			GameController.instance.PlayerHit(other.GetComponent<PlayerID>().ID);
			if (!isLaser) GameController.instance.ClearWeps(this);
		}
		else if (owner == 1 && other.tag == "Enemy") {
			GameController.instance.EnemyHit(other.GetComponentInParent<Enemy>());
			GameController.instance.ClearWeps(this);
		}
	}

	public void Kill () {
		if (isLaser) laserOff = true;
		else GameController.instance.ClearWeps(this);
	}
}
