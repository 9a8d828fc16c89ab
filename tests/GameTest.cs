using UnityEngine;
using Xunit;

// The game keeps static state, so the tests run one at a time, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	protected Scene s;
	protected GameController game { get { return s.game; } }
	protected NGUIController ngui { get { return s.ngui; } }

	protected GameTest () {
		Host.Clear();
		PlayerPrefs.DeleteAll();
		Random.InitState(3);
	}

	protected void Build () {
		s = Scene.Build();
		Host.Frame();
	}

	/// <summary>Puts level settings, as levels.json gives them, in the slot and starts that level.</summary>
	protected void StartLevel (string json, int index = 0) {
		var level = new SELevel();
		JsonUtility.FromJsonOverwrite(json, level);
		game.levelsManager.levels[index] = level;
		ngui.StartPlay(1);
		game.SetupNewLevel(index, false);
	}

	/// <summary>Starts a level of that one model category and lets the game spawn one enemy of it.</summary>
	protected Enemy SpawnOne (string mask, string more = "") {
		StartLevel("{\"" + mask + "\":1,\"spawnDelaySecs\":0.01,\"maxLiveCount\":1" + more + "}");
		s.Play(0.02f);
		return GameController.enemies[0];
	}

	protected static int Active (Pool pool) {
		return pool.elements.FindAll(e => e.activeSelf).Count;
	}
}
