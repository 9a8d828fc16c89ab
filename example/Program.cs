// The start: builds the scene, then plays one short session through the game's own code, as a
// player would, printing what the game showed.
using UnityEngine;

static class Program
{
	static void Main () {
		var s = Scene.Build();
		var game = s.game;
		var ngui = s.ngui;
		// One frame runs before the main-menu labels are read.
		Host.Frame();
		Debug.Log("Main menu: coins " + ngui.mainMenuCoinLabel.text + ", stars " + ngui.mainMenuGemLabel.text + ", " + ngui.mainMenuScoreLabel.text);

		ngui.StartArcade();
		Debug.Log("Arcade: state " + game.state + ", main menu shown " + ngui.mainMenu.activeSelf + ", in-game menu shown " + ngui.inGameMenu.activeSelf);

		// Finger 0 at x 300 and finger 1 at x 660, both at y 120, with no object under them.
		Scene.Touch(EasyTouch.Phase.TouchStart, 0, 300, 120);
		Scene.Touch(EasyTouch.Phase.TouchStart, 1, 660, 120);
		// UpdatePlayerPositions puts the arc at the pads' midpoint and stretches it along x to
		// their distance.
		Debug.Log("Pads at " + game.playerPads[0].transform.position + " and " + game.playerPads[1].transform.position
			+ ", laser arc at " + game.laserArc.transform.position + " length " + game.laserArc.transform.localScale.x.ToString("F1"));

		// 16 s plays 960 frames.
		s.Play(16);
		Debug.Log("After 16 s: " + GameController.enemies.Count + " enemies on screen, currentCount " + game.currentCount
			+ ", " + (int)game.distance + " m, fps label " + s.fps.label.text);

		// Needs at least one enemy activated during those 16 seconds.
		var enemy = GameController.enemies[0];
		Debug.Log("The laser arc touches a " + enemy.type + " enemy at " + enemy.transform.position);
		// Both objects were built by Solid, so each gets OnTriggerEnter and OnTriggerEnter2D with
		// the other's collider.
		Scene.Contact(game.laserArc.gameObject, enemy.gameObject);
		Debug.Log("Enemies on screen " + GameController.enemies.Count + ", currentCount " + game.currentCount + ", sounds played: " + string.Join(", ", s.sound.source.played));

		ngui.HomeScreen();
		Debug.Log("Home: state " + game.state + ", main menu shown " + ngui.mainMenu.activeSelf + ", " + ngui.mainMenuScoreLabel.text);
	}
}
