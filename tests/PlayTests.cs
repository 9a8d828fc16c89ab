/*
 * Checks play: touches placing and dragging the pads and tapping enemies or shots, arc hits with
 * their effects and sounds, boss low health and guards, star losses, enemy and boss shots and
 * lasers, pickups and timed powers, and the camera following the pad. Positions are read back in
 * world units and checked against the stub camera's projection.
 */
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	[Fact]
	public void TouchesPlaceAndDragThePadsAndTapsHit () {
		Build();
		StartLevel("{\"AllowedStaticModels\":1}");
		Camera.main.transform.position = new Vector3(0, 0, -10);
		// The camera is orthographic with size 5 on a 960 × 640 screen, so x 240 is viewport 0.25
		// and world x (0.25 − 0.5) × 15 = −3.75, and y 160 gives (0.25 − 0.5) × 10 = −2.5.
		Scene.Touch(EasyTouch.Phase.TouchStart, 0, 240, 160);
		Scene.Touch(EasyTouch.Phase.TouchStart, 1, 720, 160);
		var pads = game.playerPads;
		Assert.Equal(-3.75f, pads[0].transform.position.x, 3);
		Assert.Equal(3.75f, pads[1].transform.position.x, 3);
		Assert.Equal(-2.5f, pads[1].transform.position.y, 3);
		// The arc spans the pads: 3.75 − (−3.75) = 7.5 long, centred at x 0.
		Assert.Equal(7.5f, game.laserArc.transform.localScale.x, 3);
		Assert.Equal(0, game.laserArc.transform.position.x, 3);
		// With both pads held a third finger places nothing.
		Scene.Touch(EasyTouch.Phase.TouchStart, 2, 480, 600);
		Assert.Equal(-2.5f, pads[0].transform.position.y, 3);
		// A pad follows only the finger that claimed it.
		Scene.Touch(EasyTouch.Phase.Drag, 1, 480, 320, pads[0]);
		Assert.Equal(-3.75f, pads[0].transform.position.x, 3);
		Scene.Touch(EasyTouch.Phase.Drag, 0, 480, 320, pads[0]);
		Assert.Equal(0, pads[0].transform.position.x, 3);
		// With pad 0 dragged to (0, 0) and pad 1 at (3.75, −2.5), the arc's angle is atan2(−2.5,
		// 3.75) ≈ −33.69°.
		Assert.Equal(-33.69f, game.laserArc.transform.rotation.eulerAngles.z, 2);
		Scene.Touch(EasyTouch.Phase.TouchUp, 0, 480, 320, pads[0]);
		Assert.False(game.playerFingerDown[0]);

		var enemy = SpawnOne("AllowedStaticModels");
		// Tapping an enemy destroys it; tapping an enemy shot returns the shot to its pool.
		Scene.Touch(EasyTouch.Phase.TouchStart, 3, 0, 0, enemy.gameObject);
		Assert.Empty(GameController.enemies);
		var shot = game.weaponsPool[1].GetElement();
		Scene.Touch(EasyTouch.Phase.TouchStart, 3, 0, 0, shot);
		Assert.False(shot.activeSelf);
	}

	[Fact]
	public void ArcHitsEnemiesWithEffectsAndKillsOnTheLastHit () {
		Build();
		// Health is set on the pool's prefab, so the spawned enemy takes two hits.
		game.modelsPool[3][0].prefab.GetComponent<Enemy>().health = 2;
		var enemy = SpawnOne("AllowedShootingModels");
		Host.Frame();
		Scene.Contact(game.laserArc.gameObject, enemy.gameObject);
		Assert.Equal(1, Active(game.effectsPool[1]));
		Assert.Equal(1, game.effectsPool[1].elements[0].GetComponentInChildren<ParticleEmitter>().emitted);
		Assert.Equal(new[] { "Damage" }, s.sound.source.played);
		// The killing hit plays the kill effect, not the damage effect.
		Scene.Contact(game.laserArc.gameObject, enemy.gameObject);
		Assert.Equal(1, Active(game.effectsPool[1]));
		Assert.Equal(1, Active(game.effectsPool[0]));
		Assert.Equal("DestroyEnemy", s.sound.source.played[1]);
		Assert.Empty(GameController.enemies);
		Assert.Equal(0, game.currentCount);
		Assert.False(enemy.gameObject.activeSelf);
		// Back in its pool, the enemy has its inspector health again.
		Assert.Equal(2, enemy.health);
		s.Play(1.6f);
		Assert.Equal(0, Active(game.effectsPool[0]));

		var shot = game.weaponsPool[1].GetElement();
		Scene.Contact(game.laserArc.gameObject, shot);
		Assert.False(shot.activeSelf);
	}

	[Fact]
	public void BossesShowLowHealthAndGuardsOnlyHide () {
		Build();
		StartLevel("{\"AllowedStaticModels\":1,\"timeMins\":0.01,\"isBoss\":true,\"bossHealth\":4}");
		s.Play(1);
		var boss = GameController.enemies.Find(e => e.boss);
		Scene.Contact(game.laserArc.gameObject, boss.gameObject);
		// With bossHealth 4, one hit (3 left) shows no low-health effect and the second (2 left)
		// shows it; a guard hit hides the guard and spares the boss.
		Assert.False(boss.bossLowHealthEffect.activeSelf);
		Scene.Contact(game.laserArc.gameObject, boss.gameObject);
		Assert.True(boss.bossLowHealthEffect.activeSelf);
		Scene.Contact(game.laserArc.gameObject, boss.guards[0].gameObject);
		Assert.False(boss.guards[0].gameObject.activeSelf);
		Assert.True(boss.gameObject.activeSelf);
		Assert.Equal(2, boss.health);

		// A BossBottom boss and an enemy that touch both lose one health.
		boss.type = Enemy.EnemyType.BossBottom;
		var enemy = game.modelsPool[0][0].GetElement().GetComponent<Enemy>();
		enemy.health = 3;
		Scene.Contact(boss.gameObject, enemy.gameObject);
		Assert.Equal(1, boss.health);
		Assert.Equal(2, enemy.health);
	}

	[Fact]
	public void PadsLoseStarsToEnemiesBossesAndShotsUntilTheRunIsOver () {
		Build();
		var enemy = SpawnOne("AllowedAimmingModels");
		var pad = game.playerPads[0];
		Scene.Contact(pad, enemy.gameObject);
		Assert.Empty(GameController.enemies);
		// Touching an enemy costs a star, 3 to 2, and removes the enemy; invincibility and then
		// the power 3 shield each block one hit.
		Assert.Equal(2, game.stars);
		game.invincible = true;
		game.PlayerHit(0);
		Assert.Equal(2, game.stars);
		game.invincible = false;
		game.UsePower(3, true);
		Assert.True(pad.GetComponent<PlayerID>().shield.gameObject.activeSelf);
		game.PlayerHit(0);
		Assert.Equal(2, game.stars);
		Assert.False(pad.GetComponent<PlayerID>().shield.gameObject.activeSelf);

		var shot = game.weaponsPool[1].GetElement();
		Scene.Contact(pad, shot);
		Assert.False(shot.activeSelf);
		Assert.Equal(1, game.stars);
		StartLevel("{\"AllowedStaticModels\":1,\"timeMins\":0.01,\"isBoss\":true}");
		s.Play(1);
		game.stars = 1;
		// The boss's hull is its child tagged Boss; touching it on the last star ends the run with
		// the lose menu and no stars.
		var hull = System.Linq.Enumerable.First(System.Linq.Enumerable.Cast<Transform>(GameController.enemies[0].transform), t => t.tag == "Boss");
		Scene.Contact(pad, hull.gameObject);
		Assert.Equal(GameController.GameStates.GameOver, game.state);
		Assert.False(pad.activeSelf);
		Assert.True(ngui.resultsMenuLoose.activeSelf);
		Assert.False(ngui.resultsMenuStars[0].activeSelf);
	}

	[Fact]
	public void EnemyShotsFlyAndAreCleared () {
		Build();
		var shooter = SpawnOne("AllowedShootingModels");
		shooter.FireWeapon();
		var shot = game.weaponsPool[1].elements[0];
		var from = shot.transform.position;
		s.Play(1);
		Assert.Equal(from.x, shot.transform.position.x, 3);
		Assert.Equal(from.y - 6, shot.transform.position.y, 3);
		// WepCleaner returns it as its tween ends.
		s.Play(2.5f);
		Assert.False(shot.activeSelf);

		var aimer = SpawnOne("AllowedAimmingModels");
		aimer.FireWeapon();
		shot.transform.position = new Vector3(2, 3, 0);
		// From (2, 3) the aimed shot covers 3 units in 0.5 s, so it also moves 6 units a second,
		// as the straight shot falls.
		s.Play(0.5f);
		// Toward pad 1 at (2, -3).
		Assert.Equal(2, shot.transform.position.x, 3);
		Assert.Equal(0, shot.transform.position.y, 3);
		Scene.Contact(s.bounds, shot);
		Assert.False(shot.activeSelf);
	}

	[Fact]
	public void BossShotsAndLasers () {
		Build();
		var enemy = SpawnOne("AllowedStaticModels");
		enemy.fireRate = 2;
		var shots = game.weaponsPool[1].elements;
		// Expected travel in 2 s: BossTop down 10, BossBottom up 10, BossMid down 2.5, and BossMid
		// turned 90° along +x 2.5, its downward path rotated.
		var moves = new[] { new Vector3(0, -10), new Vector3(0, 10), new Vector3(0, -2.5f), new Vector3(2.5f, 0) };
		var types = new[] { Enemy.EnemyType.BossTop, Enemy.EnemyType.BossBottom, Enemy.EnemyType.BossMid, Enemy.EnemyType.BossMid };
		var from = new Vector3[4];
		for (int i = 0; i < 4; i++) {
			enemy.type = types[i];
			enemy.transform.rotation = Quaternion.Euler(0, 0, i == 3 ? 90 : 0);
			enemy.FireWeapon();
			from[i] = shots[i].transform.position;
			Assert.InRange(enemy.curFireDelay, 1, 3.2f);
		}
		// Two of the four shots are kept in bossChaseWeps, and all of them leave it once the shots
		// are cleared after 2 s.
		Assert.Equal(2, game.bossChaseWeps.Count);
		Assert.Equal(2, shots[3].GetComponent<Weapon>().owner);
		enemy.fireRate = 0;
		s.Play(2);
		for (int i = 0; i < 4; i++) {
			Assert.Equal(from[i].x + moves[i].x, shots[i].transform.position.x, 3);
			Assert.Equal(from[i].y + moves[i].y, shots[i].transform.position.y, 3);
			Assert.False(shots[i].activeSelf);
		}
		Assert.Empty(game.bossChaseWeps);

		var laserEnemy = SpawnOne("AllowedLaserModels");
		var laser = laserEnemy.GetComponentInChildren<Weapon>();
		// Tapping a laser only switches it off: the beam stays shown but costs no star until
		// ActivateEnemy turns it back on.
		Scene.Touch(EasyTouch.Phase.TouchStart, 0, 0, 0, laser.gameObject);
		Assert.True(laser.laserOff);
		Assert.True(laser.gameObject.activeSelf);
		Scene.Contact(game.playerPads[0], laser.gameObject);
		Assert.Equal(3, game.stars);
		game.ActivateEnemy(laserEnemy);
		Scene.Contact(game.playerPads[0], laser.gameObject);
		Assert.Equal(2, game.stars);
		Assert.True(laser.gameObject.activeSelf);
	}

	[Fact]
	public void PickupsGiveCoinsAndPowersForTheirTime () {
		Build();
		game.powerTime = 1;
		StartLevel("{\"AllowedStaticModels\":1,\"coinsFrequencySecs\":0.3}");
		s.Play(0.32f);
		game.levelsManager.levels[0].coinsFrequencySecs = 100;
		var coin = game.pickupsPool[4].elements[0];
		var pad = game.playerPads[0];
		game.UsePower(0, true);
		s.Play(0.5f);
		// Power 0 draws the coin to within 1 unit of the nearest pad in 0.5 s; catching it adds a
		// coin, saves COINS and plays effect 5.
		Assert.True(Vector3.Distance(coin.transform.position, game.NearestPad(coin.transform.position)) < 1);
		Scene.Contact(pad, coin);
		Assert.Equal(1, game.coins);
		Assert.Equal(1, PlayerPrefs.GetInt("COINS"));
		Assert.False(coin.activeSelf);
		Assert.Equal(1, Active(game.effectsPool[5]));

		game.UsePower(1, true);
		s.Play(0.02f);
		var shot = game.weaponsPool[0].elements[0];
		// Power 1 puts two shots out above the pad with owner 1, and one of them kills the
		// shooting enemy.
		Assert.Equal(2, Active(game.weaponsPool[0]));
		Assert.Equal(1, shot.GetComponent<Weapon>().owner);
		Assert.True(shot.transform.position.y > pad.transform.position.y);
		var enemy = SpawnOne("AllowedShootingModels");
		game.UsePower(1, true);
		s.Play(0.02f);
		Scene.Contact(game.weaponsPool[0].elements[0], enemy.gameObject);
		Assert.Empty(GameController.enemies);

		game.powersCount[2] = 1;
		game.UsePower(2, false);
		// Spending the last stored slow-down sets timeScale 0.5 and saves the counts; Host.Frame
		// adds only timeScale × seconds to deltaTime, so a power of powerTime 1 needs over 2 s of
		// frames, and with none left a second use changes nothing.
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal("0,0,0,0", PlayerPrefs.GetString("POWERS"));
		s.Play(2.1f);
		Assert.Equal(1, Time.timeScale);
		game.UsePower(2, false);
		Assert.Equal(1, Time.timeScale);

		game.UsePower(3, true);
		s.Play(1.1f);
		// The shield from power 3 is gone after 1.1 s, past powerTime 1.
		Assert.False(pad.GetComponent<PlayerID>().shield.gameObject.activeSelf);
	}

	[Fact]
	public void CameraFollowsThePadAcrossOnly () {
		Build();
		s.Play(2);
		// The camera follows the pad on x only: y stays 0 after the pad moves to y 2.
		Assert.Equal(3, Camera.main.transform.position.x, 2);
		game.playerPads[0].transform.position = new Vector3(4, 2, 0);
		s.Play(2);
		Assert.Equal(9, Camera.main.transform.position.x, 2);
		Assert.Equal(0, Camera.main.transform.position.y, 3);
	}
}
