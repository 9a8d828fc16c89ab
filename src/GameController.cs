/*
 * Runs one level or one arcade run. SetupNewLevel picks an SELevel from levelsManager, resets the
 * timers and enters Play. Update then raises speed and distance, spawns enemies and pickups from
 * pools on timers, moves the active enemies, counts down powers and calls EndLevel once the
 * level's time is up. EndLevel brings in the boss, moves arcade on to its next round, or tweens
 * the round-over text, whose completion (EndTextInPosition) awards stars and unlocks the next
 * level. PlayerHit spends stars, ending the run at zero. Coins, stars, unlocked level, high score
 * and bought powers are read from PlayerPrefs in Awake and written back whenever they change.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GameController : MonoBehaviour {

	public static GameController instance;
	/// <summary>
	/// The active enemies that Update moves. ActivateEnemy adds to it without duplicates, and Awake
	/// replaces it with a new list.
	/// </summary>
	public static List<Enemy> enemies = new List<Enemy>();

	public enum GameStates { Play, GameOver }
	public GameStates state = GameStates.GameOver;

	public LevelsManager levelsManager;
	public Pool[] effectsPool;
	public Pool[] weaponsPool;
	// Slots 0 to 3 hold the powers, 4 the coin.
	public Pool[] pickupsPool;
	public Pool[] bossPool;
	// Indexed by category (as SELevel.scales), then by model.
	public Pool[][] modelsPool;
	public int playerWepID;

	public GameObject[] playerPads;
	public PlayerCollider laserArc;
	public GameObject backGround;
	public GameObject roundOverText;
	public bool[] playerFingerDown = new bool[2];
	public int[] playerFingerIndex = new int[2];
	public List<Weapon> bossChaseWeps = new List<Weapon>();

	public int currentCount;
	public bool bossed;
	public bool isArcade;
	public bool invincible;
	public bool boardReadyIOS;
	public bool showAds = true;
	public int adSkipped;
	public int currentLevel;
	public int maxUnlockLevel;
	/// <summary>
	/// Indexed by level (0 to 49), then star (0 to 2); each cell is saved under its own key
	/// "STAR{level}_{star}".
	/// </summary>
	public bool[,] gems = new bool[50,3];
	public int gemsCount;
	public int coins;
	public int maxHighScore;
	public int[] powersCount = new int[4];

	public float powerTime = 10;
	public float shootInterval = 0.5f;
	public float pickupSpeed = 2;

	// The run: the stars left of three, the metres flown and the player's speed.
	public int stars;
	public float distance;
	public float playerSpeed;

	SELevel level;
	int arcadeRound;
	float levelTime, spawnTimer, coinTimer, powerTimer, shootTimer;
	bool levelEnded;
	/// <summary>
	/// Seconds left for each of powers 0 to 3; zero means the power is off.
	/// </summary>
	float[] powerLeft = new float[4];
	Vector3 roundOverTextStart;

	void Awake () {
		instance = this;
		enemies = new List<Enemy>();
		coins = PlayerPrefs.GetInt("COINS");
		gemsCount = PlayerPrefs.GetInt("GEMS");
		maxUnlockLevel = PlayerPrefs.GetInt("MAXLEVEL");
		maxHighScore = PlayerPrefs.GetInt("HIGHSCORE");
		// Only read when saved, so a first run keeps four zeros.
		if (PlayerPrefs.HasKey("POWERS")) powersCount = PlayerPrefsX.GetIntArray("POWERS");
		for (int i = 0; i < 50; i++)
			for (int j = 0; j < 3; j++)
				gems[i,j] = PlayerPrefs.GetInt("STAR" + i + "_" + j) == 1;
		// Kept so EndTextInPosition can put the text back after its tween has moved it.
		roundOverTextStart = roundOverText.transform.position;
	}

	void Update () {
		if (state != GameStates.Play) return;
		float dt = Time.deltaTime;
		levelTime += dt;
		// Speed grows by playerAccelerationPerMin each minute, capped at playerMaxSpeed. For
		// example, a start of 2 and 3 a minute gives 3.5 after 30 s, if the cap is at least 3.5.
		playerSpeed = Mathf.Min(level.playerMaxSpeed, level.playerStartingSpeed + level.playerAccelerationPerMin * levelTime / 60);
		distance += playerSpeed * dt;

		// Each timer restarts at 0, so leftover time is dropped. A spawn that is skipped (count at
		// maxLiveCount, boss stopping waves, or no models) still resets the timer, so the next try
		// waits a full delay.
		if ((spawnTimer += dt) >= level.spawnDelaySecs) {
			spawnTimer = 0;
			if (currentCount < level.maxLiveCount && !(bossed && level.bossStopsWaves) && level.allowedModels.Length > 0) SpawnEnemy();
		}
		if ((coinTimer += dt) >= level.coinsFrequencySecs) {
			coinTimer = 0;
			SpawnPickup(4);
		}
		if ((powerTimer += dt) >= level.powersFrequencySecs) {
			powerTimer = 0;
			if (level.powersAllowed.Length > 0) SpawnPickup(level.powersAllowed[Random.Range(0, level.powersAllowed.Length)]);
		}

		// Loops over a copy, so the list may change while the loop runs.
		foreach (var e in enemies.ToArray()) {
			var p = e.transform.position;
			// Each enemy falls at its speed times playerSpeed; speed 0.5 at playerSpeed 4 falls 2
			// units a second. A boss stops falling at bossTargetY.
			float y = p.y - e.speed * playerSpeed * dt;
			p.y = e.boss ? Mathf.Max(y, e.bossTargetY) : y;
			if (e.type == Enemy.EnemyType.MovingLeftRight || e.bossRoam) p.x += e.sideDirection * e.sideSpeed * dt;
			e.transform.position = p;
			// With fireRate 0 it never fires. Otherwise it fires once the delay that ActivateEnemy
			// set to fireRate counts down to zero.
			if (e.fireRate > 0 && e.curFireDelay > 0 && (e.curFireDelay -= dt) <= 0) e.FireWeapon();
		}

		UpdatePowers(dt);
		// levelEnded keeps EndLevel to one call a level, while Update goes on running, for example
		// during a boss fight.
		if (!levelEnded && levelTime >= level.timeMins * 60) EndLevel();
	}

	/// <summary>
	/// Weighted pick of a category. With allowedModels {0, 3} at 60 and 40, total is 100;
	/// Random.value 0.7 gives 70, then 70 - 60 = 10 stays above zero, and 10 - 40 = -30 picks
	/// category 3. The last allowed category is the default when rounding leaves pick above zero.
	/// </summary>
	void SpawnEnemy () {
		float total = 0;
		foreach (int c in level.allowedModels) total += level.spawnPercentages[c];
		float pick = Random.value * total;
		int category = level.allowedModels[level.allowedModels.Length - 1];
		foreach (int c in level.allowedModels) {
			if ((pick -= level.spawnPercentages[c]) <= 0) {
				category = c;
				break;
			}
		}
		int[][] allowed = { level.allowedStaticModels, level.allowedRotatingModels, level.allowedMovingModels,
			level.allowedShootingModels, level.allowedAimmingModels, level.allowedLaserModels };
		// The model index must exist in modelsPool[category].
		int model = allowed[category][Random.Range(0, allowed[category].Length)];

		var enemy = modelsPool[category][model].GetElement().GetComponent<Enemy>();
		enemy.transform.position = GameScreen.GetPos(Random.Range(0, GameScreen.instance.spawnPositions.Length));
		// Scale lies between minScaleAllModels and the category's entry in scales.
		float scale = Random.Range(level.minScaleAllModels, level.scales[category]);
		enemy.transform.localScale = new Vector3(scale, scale, scale);
		enemy.speed = level.speeds[category];
		enemy.fireRate = level.fireRates[category];
		enemy.sideSpeed = level.movingModelsSideSpeed;
		// Counts spawns toward maxLiveCount; CleanupLevel sets it back to 0.
		currentCount++;
	}

	void SpawnPickup (int id) {
		var pickup = pickupsPool[id].GetElement();
		pickup.transform.position = GameScreen.GetPos(Random.Range(0, GameScreen.instance.spawnPositions.Length));
		// Speed-based tween that moves the pickup 20 units down at pickupSpeed times playerSpeed.
		// At 2 × 3 = 6 units a second it takes about 3.3 s. Speed changes after the spawn do not
		// affect it.
		HOTween.To(pickup.transform, pickupSpeed * playerSpeed, new TweenParms().Prop("position", pickup.transform.position + new Vector3(0, -20, 0)).SpeedBased());
	}

	void EndLevel () {
		levelEnded = true;
		if (level.isBoss) {
			// With five spawn positions, 5 / 2 = 2 puts the boss at the middle one.
			var boss = bossPool[(int)level.bossId].GetElement().GetComponent<Enemy>();
			boss.transform.position = GameScreen.GetPos(GameScreen.instance.spawnPositions.Length / 2);
			boss.transform.localScale = Vector3.one * level.BossScale;
			boss.health = level.bossHealth;
			boss.speed = level.bossSpeed;
			boss.fireRate = level.bossFireRate;
			// Guards past bossMinonsCount are hidden; a count of 1 shows guard 0 only.
			for (int i = 0; i < boss.guards.Length; i++) boss.guards[i].gameObject.SetActive(i < level.bossMinonsCount);
			boss.bossLowHealthEffect.SetActive(false);
			bossed = true;
			ActivateEnemy(boss);
		}
		else if (isArcade) {
			// next is true, so stars and distance carry into the new round.
			SetupNewLevel(-1, true);
		}
		else {
			// Ends as a boss's death does.
			invincible = true;
			HOTween.To(roundOverText.transform, 3, new TweenParms()
				.Prop("position", new Vector3(0,1.5f,0))
				.Delay(1)
				.Ease(EaseType.EaseOutSine)
				.OnComplete(EndTextInPosition));
		}
	}

	/// <summary>
	/// Level -1 is arcade; next is an arcade round after the last one, which keeps the run.
	/// </summary>
	public void SetupNewLevel (int level, bool next) {
		// Runs first, so the previous run's high score is saved and every pooled object is
		// released before the new level starts.
		CleanupLevel();
		currentLevel = level;
		isArcade = level == -1;
		// Arcade cycles through the levels: with 4 levels, round 5 plays levels[1].
		arcadeRound = next ? arcadeRound + 1 : 0;
		this.level = levelsManager.levels[isArcade ? arcadeRound % levelsManager.levels.Length : level];
		this.level.Setup();
		// shootTimer at 0 makes the shoot power fire on its first active frame.
		levelTime = spawnTimer = coinTimer = powerTimer = shootTimer = 0;
		playerSpeed = this.level.playerStartingSpeed;
		levelEnded = false;
		invincible = false;
		// A fresh run gets three stars and zero distance; an arcade next round keeps both.
		if (!next) {
			stars = 3;
			distance = 0;
		}
		playerPads[0].SetActive(true);
		playerPads[1].SetActive(true);
		laserArc.gameObject.SetActive(true);
		state = GameStates.Play;
	}

	public void EndTextInPosition () {
		roundOverText.transform.position = roundOverTextStart;
		state = GameStates.GameOver;
		// Stars left map to earned stars: 2 left gives {true, true, false}. Only stars not earned
		// before add to gemsCount.
		bool[] achieves = Achieves();
		for (int i = 0; i < 3; i++) {
			if (achieves[i] && !gems[currentLevel,i]) {
				gems[currentLevel,i] = true;
				gemsCount++;
				PlayerPrefs.SetInt("STAR" + currentLevel + "_" + i, 1);
			}
		}
		PlayerPrefs.SetInt("GEMS", gemsCount);
		// Finishing level 4 unlocks at least level 5.
		if (maxUnlockLevel < currentLevel + 1) {
			maxUnlockLevel = currentLevel + 1;
			PlayerPrefs.SetInt("MAXLEVEL", maxUnlockLevel);
		}
		NGUIController.instance.ResultsScreen(true, achieves);
	}

	bool[] Achieves () {
		return new bool[] { stars > 0, stars > 1, stars > 2 };
	}

	public void WepCleaner (TweenEvent e) {
		// parms[0] is the shot that UpdatePowers passed to OnComplete.
		ClearWeps(((GameObject)e.parms[0]).GetComponent<Weapon>());
	}

	public void ActivateEnemy (Enemy e) {
		if (!enemies.Contains(e)) enemies.Add(e);
		e.state = Enemy.EnemyState.Active;
		e.curFireDelay = e.fireRate;
		e.ResetLaser();
	}

	public void DeactivateEnemy (Enemy e) {
		e.Kill(true);
	}

	public void EnemyHit (Enemy e) {
		e.Hit();
	}

	public void WeaponHit (Weapon w) {
		w.Kill();
	}

	/// <summary>
	/// The projectile goes back to its pool with no effect.
	/// </summary>
	public void ClearWeps (Weapon w) {
		// The tween is killed first, so its OnComplete cannot call WepCleaner on a shot that has
		// already gone back to its pool.
		HOTween.Kill(w.transform);
		bossChaseWeps.Remove(w);
		foreach (var pool in weaponsPool)
			if (pool.Contains(w.gameObject)) pool.ReleaseElement(w.gameObject);
	}

	public void PlayerHit (int pad) {
		// Order matters. Invincibility ignores the hit, then an active shield absorbs exactly one
		// hit and ends, and only then is a star lost.
		if (invincible) return;
		if (powerLeft[3] > 0) {
			powerLeft[3] = 0;
			Shield(false);
			return;
		}
		SoundManager.Play(SoundManager.Sounds.Damage);
		// With 3 stars a hit leaves 2 and the run goes on; the hit that takes 1 to 0 ends the run.
		if (--stars > 0) return;
		state = GameStates.GameOver;
		playerPads[0].SetActive(false);
		playerPads[1].SetActive(false);
		laserArc.gameObject.SetActive(false);
		// Only an arcade run can set a new high score.
		SaveHighScore();
		NGUIController.instance.ResultsScreen(false, Achieves());
	}

	void SaveHighScore () {
		if (isArcade && (int)distance > maxHighScore) {
			maxHighScore = (int)distance;
			PlayerPrefs.SetInt("HIGHSCORE", maxHighScore);
		}
	}

	/// <summary>
	/// 0 magnet, 1 shoot, 2 slow and 3 shield last powerTime; 4 is a coin. A power not from a
	/// pickup spends one that was bought.
	/// </summary>
	public void UsePower (int id, bool fromPickup) {
		if (!fromPickup) {
			// A bought power needs stock; with a count of 0 nothing happens.
			if (powersCount[id] <= 0) return;
			powersCount[id]--;
			PlayerPrefsX.SetIntArray("POWERS", powersCount);
		}
		if (id == 4) {
			coins++;
			PlayerPrefs.SetInt("COINS", coins);
			return;
		}
		// Using a power again restarts its full powerTime.
		powerLeft[id] = powerTime;
		// Unity's Time.deltaTime is scaled too, so at 0.5 the 10 s of slow lasts about 20 real
		// seconds.
		if (id == 2) Time.timeScale = 0.5f;
		if (id == 3) Shield(true);
	}

	void UpdatePowers (float dt) {
		if (powerLeft[0] > 0) {
			// Magnet: each active coin loses its fall tween and moves min(1, 5·dt) of the way to
			// the nearest pad each frame, about 8% at 60 fps.
			foreach (var coin in pickupsPool[4].elements) {
				if (!coin.activeSelf) continue;
				HOTween.Kill(coin.transform);
				var p = coin.transform.position;
				coin.transform.position = p + (NearestPad(p) - p) * Mathf.Min(1, 5 * dt);
			}
		}
		// Shoot: every shootInterval each pad sends a player shot (owner 1) 20 units up at 10
		// units a second. WepCleaner returns the shot to its pool at the end.
		if (powerLeft[1] > 0 && (shootTimer -= dt) <= 0) {
			shootTimer = shootInterval;
			foreach (var pad in playerPads) {
				var shot = weaponsPool[playerWepID].GetElement();
				shot.GetComponent<Weapon>().owner = 1;
				shot.transform.position = pad.transform.position;
				HOTween.To(shot.transform, 10, new TweenParms().Prop("position", shot.transform.position + new Vector3(0, 20, 0))
					.SpeedBased()
					.OnComplete(WepCleaner, shot));
			}
		}
		for (int i = 0; i < 4; i++)
			if (powerLeft[i] > 0 && (powerLeft[i] -= dt) <= 0) PowerOff(i);
	}

	void PowerOff (int id) {
		powerLeft[id] = 0;
		if (id == 2) Time.timeScale = 1;
		if (id == 3) Shield(false);
	}

	void Shield (bool on) {
		foreach (var pad in playerPads) pad.GetComponent<PlayerID>().shield.gameObject.SetActive(on);
	}

	public Vector3 NearestPad (Vector3 from) {
		Vector3 a = playerPads[0].transform.position, b = playerPads[1].transform.position;
		// Ties go to pad 0.
		return Vector3.Distance(from, a) <= Vector3.Distance(from, b) ? a : b;
	}

	/// <summary>
	/// Lays the laser arc between the two pads.
	/// </summary>
	public void UpdatePlayerPositions () {
		Vector3 a = playerPads[0].transform.position, b = playerPads[1].transform.position;
		// With pads at (-2, -3) and (2, -3), the arc centres at (0, -3) with length 4 and angle 0.
		laserArc.transform.position = (a + b) / 2;
		laserArc.transform.localScale = new Vector3(Vector3.Distance(a, b), 1, 1);
		laserArc.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(b.y - a.y, b.x - a.x) * Mathf.Rad2Deg);
	}

	public void CleanupLevel () {
		SaveHighScore();
		// PowerOff on all four powers also restores Time.timeScale and hides the shields.
		foreach (var e in enemies.ToArray()) e.Kill(true);
		foreach (var pools in new[] { effectsPool, weaponsPool, pickupsPool, bossPool })
			foreach (var pool in pools) pool.ReleaseAll();
		foreach (var pools in modelsPool)
			foreach (var pool in pools) pool.ReleaseAll();
		enemies.Clear();
		bossChaseWeps.Clear();
		currentCount = 0;
		bossed = false;
		for (int i = 0; i < 4; i++) PowerOff(i);
	}
}
