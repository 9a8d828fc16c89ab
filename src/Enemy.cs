/*
 * Pooled enemy component that takes damage, dies with pooled effects and sounds, fires pooled
 * projectiles, and returns itself to the pool that matches its role. Hit counts health down and
 * hands off to Kill at zero. Kill removes the enemy from GameController.enemies, restores its
 * starting health and releases it to the boss pool, deactivates it if it is a guard, or releases
 * it to the model pool otherwise. FireWeapon takes one projectile per spawn point from the weapon
 * pool and tweens it along a path chosen by the enemy type. Start must run before Hit or Kill so
 * that startHealth holds the inspector value.
 */
using UnityEngine;
using Holoville.HOTween;

[System.Serializable]
public class Enemy : MonoBehaviour
{
	

	public enum EnemyType
	{
		Static,
		Rotating,
		MovingLeftRight,
		Shooting,
		Aimming,
		Laser,
		BossTop,
		BossMid,
		BossBottom,
		Gaurd,
		Tower,
		Obstacle,
		TowerFire,
		JetFire,
		JetAttacker,
		JetPlane,
        Tank,
        Heli1
        
        
	}

	public EnemyType type = EnemyType.Shooting;

	public int health = 1;
	private int startHealth = 1;

	public int prefabID;
	public int prefabPool=5;
	public int wepID;
	public int effectID;
	public int effectDamageID;
    public GameObject bossLowHealthEffect;

	public float fireRate;
	public Transform[] spawnPoints;
	public Transform[] laserPoints;

	public GameObject laserCollider;

	/// <summary>
	/// Parallel static tables of eight entries each, read by index.
	/// </summary>
	public static float[] fireRates = { 0f,0f,1f, 2f, 2.2f, 0.75f, 1.9f, 1.5f };
	public static float[] moveSpeed = { 0f,0f,0f, 5f, 7f, 8f, 5.5f, 4.5f };

	public static float[] fireOffsetX = { 0f,0f,0f, 0f, 0f, 10f, 20f,0f };
	public static int[] fireModes = { 0,0, 1, 1,3, 2, 1, 1 };
	
	public float curFireDelay;
	public float fireTimeOut;

	public bool boss;
    public bool guard;
    public bool bossRoam;
    public bool bossFollow;
    public float bossTargetY;
    public float bossRoamRangeY;
    public Enemy[] guards;

	public float startFireOffsetX;
	public int fireMode;

	public float speed;
	public float sideSpeed;

	public int sideDirection;

	public SkinnedMeshRenderer modelRenderer;

	public enum EnemyState
	{
		Deactive,
		Active,
		WaitOnTop,
		WaitOnMid,
		WaitOnBottom,
		ActiveBoss,
		WaitOnSight,
		Attack,
		PassBy,
		PassByFire,
		WaitOnAttack,
		etc
	}

	public EnemyState state;
	public EnemyState nextState;
	public float curStateDelay;

	
	
	/// <summary>
	/// If Start has not run, startHealth keeps its initializer of 1, and Kill would reset health to
	/// 1.
	/// </summary>
	void Start()
	{
		// Captures the inspector value so the starting health is kept even though Hit counts
		// health down; Kill restores it.
		startHealth = health;
	}

 

	/// <summary>
	/// Removes one health point per call. For example, 3 becomes 2, which is still above zero, so
	/// the damage effect plays. 1 becomes 0, which calls Kill.
	/// </summary>
	public void Hit()
	{
		health--;

		if (health > 0)
		{

			SoundManager.Play(SoundManager.Sounds.Damage,false);

			// Pooled effects expire after 1.5 seconds. Legacy particle prefabs must be told to
			// emit on the root and on each direct child.
			var effect = GameController.instance.effectsPool[effectDamageID].GetElement(1.5f);
			effect.transform.position = transform.position;
			if (GameController.instance.effectsPool[effectDamageID].isLegacyParticles)
			{
				effect.GetComponent<ParticleEmitter>()
					.Emit();
				foreach (Transform child in effect.transform)
					if (child.gameObject.GetComponent<ParticleEmitter>())
						child.gameObject.GetComponent<ParticleEmitter>()
							.Emit();
			}

            // A boss at 2 or 1 health shows its low-health effect. Kill hides it again.
            if (boss && health < 3)
            {
                bossLowHealthEffect.SetActive(true);
            }
            
			
		}
		else
		{
			Kill();
		}
	}


	/// <summary>
	/// With noEffects true, the death effect and sound are skipped, and a boss also skips the
	/// end-of-boss handling below.
	/// </summary>
	public void Kill(bool noEffects=false)
	{
		if (!noEffects)
		{
            Debug.Log("Enemy Effect index: "+effectID);
			var effect = GameController.instance.effectsPool[effectID].GetElement(1.5f);
			effect.transform.position = transform.position;
			if (GameController.instance.effectsPool[effectID].isLegacyParticles)
			{
				effect.GetComponent<ParticleEmitter>()
					.Emit();
				foreach (Transform child in effect.transform)
					if (child.gameObject.GetComponent<ParticleEmitter>())
						child.gameObject.GetComponent<ParticleEmitter>()
							.Emit();
			}
			if (boss)
			{
				SoundManager.Play(SoundManager.Sounds.DestroyBoss,false);
			}
			else
			{
				SoundManager.Play(SoundManager.Sounds.DestroyEnemy,false);
			}
			
			
		}
		if (GameController.enemies.Contains(this))
			GameController.enemies.Remove(this);
        // Only regular enemies count toward currentCount. Bosses and guards are left out.
        if (!boss && !guard)
		GameController.instance.currentCount--;
		// Health is reset to startHealth before the object goes back to its pool.
		curFireDelay = 0;
		health = startHealth;
		state = EnemyState.Deactive;
		// Returns a laser's animator to the LaserWait state on layer 1, so a pooled laser restarts
		// from its wait pose.
		if (type == EnemyType.Laser)
			GetComponent<Animator>().Play("LaserWait", 1);
		if (boss)
		{
            GameController.instance.bossPool[prefabID].ReleaseElement(gameObject);
            bossLowHealthEffect.SetActive(false);
		    // A boss killed with effects clears the bossed flag. In arcade mode this starts a new
		    // level. Otherwise the player is made invincible and the round-over text tweens into
		    // place, with EndTextInPosition called once the tween finishes.
		    if (!noEffects)
		    {
		        GameController.instance.bossed = false;
                if (GameController.instance.isArcade)
                {
                    GameController.instance.SetupNewLevel(-1,true);
                }
                else
                {
                    GameController.instance.invincible = true;
                    HOTween.To(GameController.instance.roundOverText.transform, 3, new TweenParms()
                       .Prop("position", new Vector3(0,1.5f,0))
                       .Delay(1)
                       .Ease(EaseType.EaseOutSine)
                       .OnComplete(GameController.instance.EndTextInPosition));
                }
		        
		    }
           
		}
        
        else if (guard)
        {
            gameObject.SetActive(false);
        }
		else 
			GameController.instance.modelsPool[prefabPool][prefabID].ReleaseElement(gameObject);
	}

	/// <summary>
	/// curFireDelay is set to -1 first, and only the three boss types overwrite it. Because it is
	/// set inside the loop, the value from the last spawn point is the one kept.
	/// </summary>
	public void FireWeapon()
	{
		curFireDelay = -1;
        // Enemies below y = -6 do not fire.
        if (transform.position.y < -6)
        {
            return;
        }
		for (int i = 0; i < spawnPoints.Length; i++)
		{
			var wepObj = GameController.instance.weaponsPool[wepID].GetElement();
			// Owner 0 marks an enemy shot. BossMid changes this to 2 below.
			wepObj.GetComponent<Weapon>().owner = 0;
			wepObj.transform.localScale = transform.localScale;
			// Aimming shots are only placed at the spawn point and get no tween here.
			if (type == EnemyType.Aimming)
			{

				wepObj.transform.position = spawnPoints[i].position;

			}
			else if (type == EnemyType.Shooting)
			{

                wepObj.transform.position = spawnPoints[i].position;
                // With SpeedBased, the 6 is a speed, so the shot moves 20 units down at 6 units
                // per second and is then passed to WepCleaner.
                HOTween.To(wepObj.transform, 6, new TweenParms().Id("Wep").Prop("position", wepObj.transform.position + new Vector3(0, -20, 0))
                    .SpeedBased()
                    .OnComplete(GameController.instance.WepCleaner, wepObj));

			}

			else if (type == EnemyType.BossBottom)
			{
				wepObj.transform.position = spawnPoints[i].position;
				HOTween.To(wepObj.transform, 6, new TweenParms().Id("Wep").Prop("position", wepObj.transform.position + new Vector3(0, 10, 0))
				    .SpeedBased()
				    .OnComplete(GameController.instance.WepCleaner, wepObj));

                // The random factor lies in [0.5, 1.5). For example, a fireRate of 2 gives a delay
                // between 1 and 3.
                curFireDelay = fireRate * (0.5f + Random.value); 
			}
			else if (type==EnemyType.BossMid)
			{
				wepObj.GetComponent<Weapon>().owner = 2;
				wepObj.transform.position = spawnPoints[i].position;
				// Moves 2.5 units along the boss's facing turned by -90 degrees. For example, at z
				// = 0 the angle is -90, so the offset is (0, -2.5).
				HOTween.To(wepObj.transform, 4, new TweenParms().Id("Wep").Prop("position", wepObj.transform.position+ new Vector3(2.5f*Mathf.Cos((transform.rotation.eulerAngles.z-90)*Mathf.Deg2Rad),2.5f*Mathf.Sin((transform.rotation.eulerAngles.z - 90) * Mathf.Deg2Rad),0))
				    .SpeedBased()
				    .OnComplete(GameController.instance.WepCleaner, wepObj));

			    // BossMid shots are also put in state 1 and registered in bossChaseWeps.
			    wepObj.GetComponent<Weapon>().state = 1;
			    GameController.instance.bossChaseWeps.Add(wepObj.GetComponent<Weapon>());

                curFireDelay = fireRate * (0.6f + Random.value); 

			}
			else if (type == EnemyType.BossTop)
			{
				wepObj.transform.position = spawnPoints[i].position;
				HOTween.To(wepObj.transform, 6, new TweenParms().Id("Wep").Prop("position", wepObj.transform.position + new Vector3(0, -10, 0))
					.SpeedBased()
					.OnComplete(GameController.instance.WepCleaner, wepObj));

                curFireDelay = fireRate * (0.5f + Random.value); 
			}
			

		}
	}
    /// <summary>
    /// Only a bottom boss reacts. An Enemy-tagged collider that touches it costs both the other
    /// enemy and the boss one hit each. The Enemy script is looked up on the collider first, then
    /// on its parents.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (boss && type==EnemyType.BossBottom)
        {
            if (other.tag == "Enemy")
            {
                print("** Enemy -> Boss HIT");
                Enemy enScript = null;
                if (other.GetComponent<Enemy>() != null)
                    enScript = other.GetComponent<Enemy>();
                else if (other.GetComponentInParent<Enemy>() != null)
                    enScript = other.GetComponentInParent<Enemy>();
                enScript.Hit();
                Hit();    
            }
        }
        
    }

	/// <summary>
	/// Clears laserOff on the child Weapon, but only for laser enemies.
	/// </summary>
	public void ResetLaser()
	{
		if(type==EnemyType.Laser)
		GetComponentInChildren<Weapon>().laserOff = false;
	}


}
