/*
 * Checks the level flow from end to end: the level map drawn from saved progress, switching from
 * arcade to a level with a clean state, the spawn loop with its cap, pickups and exits, boss and
 * timed level ends that save stars, arcade rounds and the high score, the results buttons, and
 * SELevel.Setup turning bit masks into index lists. Each test gets a fresh scene and empty
 * PlayerPrefs from GameTest and drives it with StartLevel, s.Play and Scene.Contact.
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void LevelMapShowsUnlockedLevelsStarsAndLocks () {
		// MAXLEVEL 2 opens level indexes 0 to 2, so button 2 is expected enabled and button 3
		// locked; the STAR0 keys light two of level 0's three stars.
		PlayerPrefs.SetInt("MAXLEVEL", 2);
		PlayerPrefs.SetInt("GEMS", 5);
		PlayerPrefs.SetInt("STAR0_0", 1);
		PlayerPrefs.SetInt("STAR0_1", 1);
		Build();
		ngui.OpenPopUp(ngui.levelsMenu);
		Host.Frame();
		Assert.Equal("Game", ngui.anim.trigger);
		var buttons = s.levelButtons;
		Assert.Equal("1", buttons[0].label.text);
		Assert.True(buttons[2].GetComponent<UIButton>().isEnabled);
		Assert.False(buttons[3].GetComponent<UIButton>().isEnabled);
		Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(buttons[0].stars, star => star.activeSelf));
		// 5 stars open the second group; the third needs 15.
		Assert.False(s.lockWindows[1].gameObject.activeSelf);
		Assert.True(s.lockWindows[1].levelButtons.activeSelf);
		Assert.True(s.lockWindows[2].gameObject.activeSelf);
		Assert.False(s.lockWindows[2].levelButtons.activeSelf);
		Assert.Equal("15 Stars", s.lockWindows[2].priceLabel.text);
		ngui.ClosePopUp(ngui.levelsMenu);
		Assert.Equal("Menu", ngui.anim.trigger);
	}

	[Fact]
	public void LevelButtonAndArcadeStartPlayFromACleanLevel () {
		PlayerPrefs.SetInt("MAXLEVEL", 3);
		Build();
		ngui.StartArcade();
		Assert.True(game.isArcade);
		Assert.Equal(GameController.GameStates.Play, game.state);
		s.Play(12);
		Assert.NotEmpty(GameController.enemies);
		ngui.levelsMenu.SetActive(true);
		s.levelButtons[3].SendMessage("OnClick");
		Assert.Equal(3, game.currentLevel);
		Assert.False(game.isArcade);
		Assert.False(ngui.levelsMenu.activeSelf);
		Assert.True(ngui.inGameMenu.activeSelf);
		// Starting the level must clear the arcade run's enemies, live count and pools.
		Assert.Empty(GameController.enemies);
		Assert.Equal(0, game.currentCount);
		foreach (var pools in game.modelsPool) Assert.Equal(0, Active(pools[0]));
	}

	[Fact]
	public void LevelLoopSpawnsMovesFiresAndClears () {
		Build();
		StartLevel("{\"AllowedShootingModels\":1,\"AllowedMovingModels\":1,\"spawnDelaySecs\":0.5,\"maxLiveCount\":3,\"coinsFrequencySecs\":1,\"PowersAllowed\":[false,false,true,false],\"powersFrequencySecs\":1}");
		// A spawn every 0.5 s gives two enemies by 1.2 s, so the first one comes a full delay in.
		s.Play(1.2f);
		Assert.Equal(2, GameController.enemies.Count);
		Assert.Equal(2, game.currentCount);
		s.Play(3);
		// At most maxLiveCount at once.
		Assert.Equal(3, game.currentCount);
		var shooter = GameController.enemies.Find(e => e.type == Enemy.EnemyType.Shooting);
		var mover = GameController.enemies.Find(e => e.type == Enemy.EnemyType.MovingLeftRight);
		Assert.True(shooter.transform.position.y < 5.5f);
		Assert.Equal(-1, shooter.curFireDelay);
		Assert.True(Active(game.weaponsPool[1]) > 0);
		Scene.Contact(s.rightReflector, mover.gameObject);
		float x = mover.transform.position.x;
		Host.Frame();
		Assert.True(mover.transform.position.x < x);

		// PowersAllowed lets only power 2 through, so pool 2 has a pickup and pool 0 has none.
		Assert.True(Active(game.pickupsPool[2]) > 0);
		Assert.Equal(0, Active(game.pickupsPool[0]));
		var coin = game.pickupsPool[4].elements.Find(e => e.activeSelf);
		float y = coin.transform.position.y;
		Host.Frame();
		Assert.True(coin.transform.position.y < y);
		Scene.Contact(s.deactivator, coin);
		Scene.Contact(s.deactivator, shooter.gameObject);
		Assert.False(coin.activeSelf);
		Assert.False(shooter.gameObject.activeSelf);
		// Leaving through the deactivator drops the live count from 3 to 2 and plays no kill
		// effect.
		Assert.Equal(2, game.currentCount);
		Assert.Equal(0, Active(game.effectsPool[0]));
	}

	[Fact]
	public void BossLevelEndsWithTheBossAndSavesTheStars () {
		Build();
		// timeMins 0.05 is 3 s, so at 3.5 s the boss is out with bossHealth 3 and, for
		// bossMinonsCount 1, one guard shown.
		StartLevel("{\"AllowedStaticModels\":1,\"timeMins\":0.05,\"isBoss\":true,\"bossHealth\":3,\"bossMinonsCount\":1,\"bossFireRate\":0.5}", 4);
		s.Play(3.5f);
		var boss = GameController.enemies.Find(e => e.boss);
		Assert.True(game.bossed);
		Assert.Equal(3, boss.health);
		Assert.True(boss.guards[0].gameObject.activeSelf);
		Assert.False(boss.guards[1].gameObject.activeSelf);
		s.Play(10);
		Assert.Equal(3, boss.transform.position.y);
		Assert.True(Active(game.weaponsPool[1]) > 0);
		// Three arc hits take its 3 health; the player then stays invincible until the win 4.5 s
		// later.
		for (int i = 0; i < 3; i++) Scene.Contact(game.laserArc.gameObject, boss.gameObject);
		Assert.False(game.bossed);
		Assert.True(game.invincible);
		s.Play(4.5f);
		Assert.Equal(GameController.GameStates.GameOver, game.state);
		Assert.True(ngui.resultsMenuWin.activeSelf);
		Assert.True(ngui.resultsMenuStars[2].activeSelf);
		// Winning index 4 with no star lost sets its third star's flag, makes GEMS 3 and opens
		// index 5.
		Assert.True(game.gems[4,2]);
		Assert.Equal(3, PlayerPrefs.GetInt("GEMS"));
		Assert.Equal(5, PlayerPrefs.GetInt("MAXLEVEL"));
	}

	[Fact]
	public void LevelWithoutBossEndsAtItsTime () {
		Build();
		// One PlayerHit costs one of three stars, so the timed end at 3 s gives 2 stars and opens
		// index 8.
		StartLevel("{\"AllowedStaticModels\":1,\"timeMins\":0.05}", 7);
		game.PlayerHit(0);
		s.Play(8);
		Assert.True(ngui.resultsMenuWin.activeSelf);
		Assert.False(ngui.resultsMenuStars[2].activeSelf);
		Assert.Equal(2, game.gemsCount);
		Assert.Equal(8, game.maxUnlockLevel);
	}

	[Fact]
	public void ArcadeRoundsKeepTheRunAndSaveTheHighScore () {
		Build();
		game.levelsManager.levels[0].timeMins = 0.1f;
		game.levelsManager.levels[1].spawnDelaySecs = 0.3f;
		ngui.StartArcade();
		game.PlayerHit(0);
		// levels[0] lasts 0.1 min, which is 6 s, so by 7 s the run is in its next round, whose 0.3
		// s spawn delay has already brought enemies.
		s.Play(7);
		// The next round plays the next level's models and keeps the distance and the lost star.
		Assert.NotEmpty(GameController.enemies);
		Assert.All(GameController.enemies, e => Assert.Contains(e.type, new[] { Enemy.EnemyType.Rotating, Enemy.EnemyType.Aimming }));
		Assert.True(game.distance > 6);
		Assert.Equal(2, game.stars);
		Assert.Equal(GameController.GameStates.Play, game.state);
		ngui.HomeScreen();
		// The saved high score is the distance cut to whole metres.
		Assert.Equal((int)game.distance, PlayerPrefs.GetInt("HIGHSCORE"));
		Assert.Equal("HighScore: " + (int)game.distance + " m", ngui.mainMenuScoreLabel.text);
		Assert.False(game.playerPads[0].activeSelf);
	}

	[Fact]
	public void ResultsButtonsPlayOnRetryOrAskForStars () {
		Build();
		StartLevel("{\"AllowedStaticModels\":1}", 4);
		game.EndTextInPosition();
		ngui.ResultsRetryLevel();
		Assert.Equal(4, game.currentLevel);
		Assert.Equal(GameController.GameStates.Play, game.state);
		// Level 5 opens group 1, which needs 5 stars; 3 are owned.
		ngui.ResultsNextLevel();
		Assert.True(ngui.levelsMenu.activeSelf);
		Assert.True(ngui.popupNoGems.activeSelf);
		Assert.Equal(0.1f, ngui.levelsMenuScroller.value);
		game.gemsCount = 5;
		ngui.ResultsNextLevel();
		Assert.Equal(5, game.currentLevel);
		Assert.False(ngui.resultsMenu.activeSelf);
	}

	[Fact]
	public void SetupTurnsMasksIntoModelsCategoriesAndPowers () {
		var level = new SELevel();
		JsonUtility.FromJsonOverwrite("{\"AllowedStaticModels\":9,\"AllowedLaserModels\":160,\"PowersAllowed\":[false,true,false,true]}", level);
		// Mask 9 is bits 0 and 3 and mask 160 is bits 5 and 7; the power flags give indexes 1 and
		// 3.
		level.Setup();
		Assert.Equal(new[] { 0, 3 }, level.allowedStaticModels);
		Assert.Equal(new[] { 5, 7 }, level.allowedLaserModels);
		Assert.Empty(level.allowedMovingModels);
		Assert.Equal(new[] { 0, 5 }, level.allowedModels);
		Assert.Equal(new[] { 1, 3 }, level.powersAllowed);
		Assert.Equal(-1, level.fireRates[2]);
	}
}
