// The host's part: builds the scene that the game's scene file would hold (its objects, prefabs and
// field values, the levels read from levels.json) and delivers touches and contacts.
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the built objects so Program and Play can reach them after Build returns.
/// </summary>
public class Scene
{
	public GameController game;
	public NGUIController ngui;
	public GUIControler gui;
	public GameScreen screen;
	public SoundManager sound;
	public MusicButton music;
	public FramesPerSecond fps;
	public CamFollow cam;
	public GameObject activator, deactivator, bounds, leftReflector, rightReflector;
	public LevelSelectButton[] levelButtons = new LevelSelectButton[50];
	public LevelsLockWindow[] lockWindows = new LevelsLockWindow[10];

	/// <summary>
	/// The object is created, tagged and parented, then set active or inactive.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, bool active = true, string tag = "Untagged") {
		var o = new GameObject(name) { tag = tag };
		if (parent) o.transform.parent = parent.transform;
		o.SetActive(active);
		return o;
	}

	static T Add<T> (string name, GameObject parent = null, bool active = true, string tag = "Untagged") where T : Component, new () {
		return Make(name, parent, active, tag).AddComponent<T>();
	}

	/// <summary>
	/// Returns the component it was given, so a call can wrap Add or Solid and still give back the
	/// component.
	/// </summary>
	static T At<T> (T component, float x, float y) where T : Component {
		component.transform.position = new Vector3(x, y, 0);
		return component;
	}

	/// <summary>
	/// The template is switched off so that only its copies, made and switched on by GetElement,
	/// take part in play.
	/// </summary>
	static Pool MakePool (GameObject prefab, bool legacy = false) {
		var pool = Add<Pool>(prefab.name + " pool");
		pool.prefab = prefab;
		prefab.SetActive(false);
		pool.isLegacyParticles = legacy;
		return pool;
	}

	/// <summary>
	/// Both collider kinds let Contact deliver both the 3D and 2D trigger messages.
	/// </summary>
	static GameObject Solid (string name, string tag, GameObject parent = null) {
		var o = Make(name, parent, true, tag);
		o.AddComponent<Collider>();
		o.AddComponent<Collider2D>();
		return o;
	}

	static Enemy MakeEnemy (string name, Enemy.EnemyType type, int pool, GameObject parent = null) {
		var e = Solid(name, "Enemy", parent).AddComponent<Enemy>();
		e.type = type;
		e.prefabPool = pool;
		e.wepID = 1;
		e.effectDamageID = 1;
		e.sideDirection = 1;
		// Placed after parenting while the enemy sits at the origin, so it ends half a unit below
		// the enemy's centre.
		e.spawnPoints = new[] { At(Make("spawn point", e.gameObject).transform, 0, -0.5f) };
		return e;
	}

	static UILabel Label (string name, GameObject parent) { return Add<UILabel>(name, parent); }

	public static Scene Build () {
		var s = new Scene();
		// The MainCamera tag makes this the camera that Camera.main returns.
		var camera = Make("Main Camera", tag: "MainCamera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();

		var game = s.game = Add<GameController>("GameController");
		var levels = game.gameObject.AddComponent<LevelsManager>();
		// Fills the LevelsManager's fields from levels.json in the program's folder;
		// File.ReadAllText throws if the file is missing.
		JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "levels.json")), levels);
		game.levelsManager = levels;
		game.backGround = Make("background");
		game.roundOverText = At(Make("round over text").transform, 0, 8).gameObject;
		game.playerPads = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			// Pads at x -2 and 2, y -3. The Player tag is what Weapon.OnTriggerEnter checks.
			var pad = At(Solid("pad " + i, "Player").AddComponent<PlayerID>(), i * 4 - 2, -3);
			pad.ID = i;
			// Starts hidden; GameController.Shield switches it.
			pad.shield = Add<SpriteRenderer>("shield", pad.gameObject, false);
			game.playerPads[i] = pad.gameObject;
		}
		game.laserArc = Solid("laser arc", "Untagged").AddComponent<PlayerCollider>();
		s.cam = camera.AddComponent<CamFollow>();

		game.effectsPool = new Pool[6];
		for (int i = 0; i < 6; i++) {
			var effect = Make("effect " + i);
			effect.AddComponent<ParticleEmitter>();
			Add<ParticleEmitter>("sparks", effect);
			game.effectsPool[i] = MakePool(effect, true);
		}
		game.weaponsPool = new Pool[2];
		for (int i = 0; i < 2; i++) game.weaponsPool[i] = MakePool(Solid("shot " + i, "Weapon").AddComponent<Weapon>().gameObject);
		game.pickupsPool = new Pool[5];
		for (int i = 0; i < 5; i++) {
			// Slots 0 to 3 are powers tagged Powerup; slot 4 is the coin, the slot that
			// SpawnPickup(4) uses.
			var pickup = Solid(i < 4 ? "power " + i : "coin", i < 4 ? "Powerup" : "Coin").AddComponent<PowerUpIcon>();
			pickup.powerId = i;
			game.pickupsPool[i] = MakePool(pickup.gameObject);
		}
		// Category order matches SpawnEnemy's allowed arrays and the level's per-category lists.
		var types = new[] { Enemy.EnemyType.Static, Enemy.EnemyType.Rotating, Enemy.EnemyType.MovingLeftRight,
			Enemy.EnemyType.Shooting, Enemy.EnemyType.Aimming, Enemy.EnemyType.Laser };
		game.modelsPool = new Pool[6][];
		for (int c = 0; c < 6; c++) {
			var e = MakeEnemy(types[c] + " model", types[c], c);
			// The child Weapon has an Enemy parent, so Weapon treats it as a laser that is not
			// pooled.
			if (types[c] == Enemy.EnemyType.Laser) {
				e.gameObject.AddComponent<Animator>();
				e.spawnPoints = new Transform[0];
				Solid("laser", "Weapon", e.gameObject).AddComponent<Weapon>();
			}
			// One pool a category, so levels.json may name only model 0.
			game.modelsPool[c] = new[] { MakePool(e.gameObject) };
		}
		// bossPool gets a single pool, so a level's bossId must be 0.
		var boss = MakeEnemy("boss", Enemy.EnemyType.BossTop, 6);
		// In GameController.Update the boss stops falling at y 3 and drifts sideways at 1 unit a
		// second times sideDirection.
		boss.boss = boss.bossRoam = true;
		boss.bossTargetY = 3;
		boss.sideSpeed = 1;
		boss.bossLowHealthEffect = Make("low health", boss.gameObject, false);
		Solid("hull", "Boss", boss.gameObject);
		boss.guards = new Enemy[2];
		for (int i = 0; i < 2; i++) {
			// Placed while the boss is at the origin, so the guards sit at x -1 and 1, one unit
			// below it.
			boss.guards[i] = At(MakeEnemy("guard " + i, Enemy.EnemyType.Gaurd, 6, boss.gameObject), i * 2 - 1, -1);
			boss.guards[i].guard = true;
		}
		game.bossPool = new[] { MakePool(boss.gameObject) };

		s.screen = Add<GameScreen>("GameScreen");
		s.screen.spawnPositions = new Transform[5];
		// Spawn positions at x -6, -3, 0, 3 and 6, all at y 5.5.
		for (int i = 0; i < 5; i++) s.screen.spawnPositions[i] = At(Make("spawn " + i, s.screen.gameObject).transform, i * 3 - 6, 5.5f);
		s.activator = At(Add<EnemyActivator>("activator"), 0, 5.5f).gameObject;
		s.activator.AddComponent<Collider>();
		// Play compares enemy heights with this y of -6.
		s.deactivator = At(Add<EnemyDeactivator>("deactivator"), 0, -6).gameObject;
		s.deactivator.AddComponent<Collider>();
		s.bounds = Add<OutOfBoundsCleaner>("bounds").gameObject;
		s.bounds.AddComponent<Collider2D>();
		var left = At(Add<EnemyReflector>("left reflector"), -7, 0);
		// Left and right reflectors get opposite ids, 1 and -1.
		left.id = 1;
		var right = At(Add<EnemyReflector>("right reflector"), 7, 0);
		right.id = -1;
		s.leftReflector = left.gameObject;
		s.rightReflector = right.gameObject;
		left.gameObject.AddComponent<Collider>();
		right.gameObject.AddComponent<Collider>();

		s.sound = Add<SoundManager>("SoundManager");
		s.sound.source = s.sound.gameObject.AddComponent<AudioSource>();
		s.sound.music = s.sound.gameObject.AddComponent<AudioSource>();
		s.sound.clips = new AudioClip[4];
		// Clip i is named after Sounds value i, matching how SoundManager.Play indexes clips.
		for (int i = 0; i < 4; i++) s.sound.clips[i] = new AudioClip { name = ((SoundManager.Sounds)i).ToString() };
		s.gui = Add<GUIControler>("GUIControler");
		s.fps = Add<FramesPerSecond>("fps");
		s.fps.label = s.fps.gameObject.AddComponent<UILabel>();

		var ui = Make("UI Root");
		var n = s.ngui = ui.AddComponent<NGUIController>();
		n.anim = ui.AddComponent<Animator>();
		n.menuBg = Make("menu background", ui);
		n.mainMenu = Make("main menu", ui);
		n.mainMenuCoinLabel = Label("coins", n.mainMenu);
		n.mainMenuCoinLabel.gameObject.AddComponent<NGUICoinsLabel>();
		n.mainMenuGemLabel = Label("stars", n.mainMenu);
		n.mainMenuGemLabel.gameObject.AddComponent<NGUIGemsLabel>();
		n.mainMenuScoreLabel = Label("high score", n.mainMenu);
		n.mainMenuScoreLabel.gameObject.AddComponent<NGUIScoreLabel>();
		s.music = Add<MusicButton>("music button", n.mainMenu);
		s.music.onSprite = Make("music on", s.music.gameObject);
		s.music.offSprite = Make("music off", s.music.gameObject);
		n.buttonBuyAds = Add<UIButton>("remove ads", n.mainMenu);
		n.buttonBuyIOSAds = Add<UIButton>("remove ads iOS", n.mainMenu);
		n.buttonRestoreAds = Add<UIButton>("restore", n.mainMenu);
		n.buyAdsButton = n.buttonBuyAds.gameObject;
		n.inGameMenu = Make("in game menu", ui, false);

		n.levelsMenu = Make("levels menu", ui, false);
		n.levelsMenu.AddComponent<levelSelectMenu>();
		n.levelsMenuScroller = Add<UIScrollBar>("scroller", n.levelsMenu);
		// Stars needed for each group of five levels; group 3 (levels 15 to 19) costs 30.
		int[] price = { 0, 5, 15, 30, 40, 60, 80, 95, 110, 125 };
		for (int g = 0; g < 10; g++) {
			var window = s.lockWindows[g] = Add<LevelsLockWindow>("lock " + g, n.levelsMenu);
			window.id = g;
			window.gemsToUnlock = price[g];
			window.priceLabel = Label("price", window.gameObject);
			window.levelButtons = Make("levels " + g, n.levelsMenu, false);
			// Group g holds levels g·5 to g·5+4; group 2 holds levels 10 to 14. All 50 buttons are
			// filled.
			for (int i = g * 5; i < g * 5 + 5; i++) {
				var button = s.levelButtons[i] = Add<LevelSelectButton>("level " + i, window.levelButtons);
				button.id = i;
				button.label = Label("number", button.gameObject);
				button.gameObject.AddComponent<UIButton>().tweenTarget = Add<UISprite>("sprite", button.gameObject).gameObject;
				button.stars = new[] { Make("star 0", button.gameObject, false), Make("star 1", button.gameObject, false), Make("star 2", button.gameObject, false) };
			}
		}

		n.resultsMenu = Make("results", ui, false);
		n.resultsMenuWin = Make("win", n.resultsMenu);
		n.resultsMenuLoose = Make("lose", n.resultsMenu);
		n.resultsMenuStars = new[] { Make("star 0", n.resultsMenu), Make("star 1", n.resultsMenu), Make("star 2", n.resultsMenu) };
		n.powerLabels = new[] { Label("magnets", n.resultsMenu), Label("shoots", n.resultsMenu), Label("slows", n.resultsMenu), Label("shields", n.resultsMenu) };
		n.resultsCoinLabel = Label("coins", n.resultsMenu);
		n.gemShop = Make("star shop", ui, false);
		n.gemsStoreCoinLabel = Label("coins", n.gemShop);
		n.gemsStoreGemLabel = Label("stars", n.gemShop);
		n.coinShop = Make("coin shop", ui, false);
		n.coinsStoreCoinLabel = Label("coins", n.coinShop);
		n.popupNoGems = Make("no stars", ui, false);
		n.popupNoCoins = Make("no coins", ui, false);
		n.popupBuyPower = Make("buy power", ui, false);
		n.popupBuyPowerText = Label("text", n.popupBuyPower);
		n.popupBuyStar = Make("buy star", ui, false);
		n.popupBuyStarText = Label("text", n.popupBuyStar);
		n.popupContinue = Make("continue", ui, false);
		n.popupStoreWait = Make("store wait", ui, false);
		n.scoresPopup = Make("scores", ui, false);

		// Runs only after every object and field above has been set.
		Host.Load();
		return s;
	}

	/// <summary>A contact between two objects: each gets the other's collider, 3D and 2D alike.</summary>
	public static void Contact (GameObject a, GameObject b) {
		// Each side gets a 3D message only when both sides have a Collider. The activator,
		// deactivator and reflectors have only Collider; bounds has only Collider2D.
		if (a.GetComponent<Collider>() && b.GetComponent<Collider>()) {
			a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
			b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>());
		}
		if (a.GetComponent<Collider2D>() && b.GetComponent<Collider2D>()) {
			a.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
			b.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>());
		}
	}

	/// <summary>A finger's gesture at a screen position, over an object or none.</summary>
	public static void Touch (EasyTouch.Phase phase, int finger, float x, float y, GameObject over = null) {
		// The gesture goes to whichever handler is registered for that phase.
		EasyTouch.Deliver(phase, new Gesture { fingerIndex = finger, position = new Vector2(x, y), pickObject = over });
	}

	/// <summary>Plays frames for that many seconds; enemies that spawn meet the activator at the top,
	/// and those that fall past the deactivator meet it.</summary>
	public void Play (float seconds) {
		// The 0.5 rounds to the nearest frame count: 0.1 s gives 6.0000001 frames, and frame < 5.5
		// still plays 6.
		for (int frame = 0; frame < seconds * 60 - 0.5f; frame++) {
			Host.Frame();
			foreach (var pools in game.modelsPool)
				foreach (var e in pools[0].elements) {
					if (!e.activeSelf) continue;
					// An enemy still in Deactive meets the activator on every frame until its
					// state changes.
					if (e.GetComponent<Enemy>().state == Enemy.EnemyState.Deactive) Contact(activator, e);
					else if (e.transform.position.y < deactivator.transform.position.y) Contact(deactivator, e);
				}
		}
	}
}
