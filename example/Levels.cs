/*
 * Builds each of the game's three scenes in code and registers the builders in Engine.levels by
 * index, so that loading a level runs its builder from scratch. Make places a bare object, Shown
 * adds a Renderer, Button adds a small solid sphere collider and a Rigidbody, and Trigger adds a
 * trigger sphere. Each new GameObject joins the current scene when it is made. Prefabs, such as
 * the ships and the falling items, are taken out again with Engine.Prefab. The builders run inside
 * Engine.Load, which wakes the root objects right after.
 */
using UnityEngine;

// The three levels as the scripts load them: 0 the main menu, 1 the run, 2 the vehicle picker.
// Materials and clips are plain named placeholders.
public static class Levels {
	/// <summary>
	/// Must run before the first level is built, because Engine.Load calls levels[index] with no
	/// check; a second call only overwrites the same three keys.
	/// </summary>
	public static void Register() {
		Engine.levels[0] = Menu;
		Engine.levels[1] = Run;
		Engine.levels[2] = Picker;
	}

	static GameObject Make(string name, float x, float y, float z, Transform parent = null) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject Shown(string name, float x, float y, float z, Transform parent = null, Material material = null) {
		GameObject g = Make(name, x, y, z, parent);
		g.AddComponent<Renderer>().material = material;
		return g;
	}

	/// <summary>
	/// The collider is solid, not a trigger, so two buttons raise no trigger messages between them;
	/// collider and Rigidbody sit on the button itself, so a ray that hits it finds both there.
	/// </summary>
	static GameObject Button(string name, float x, float y, float z, Transform parent, Material material = null) {
		GameObject g = Shown(name, x, y, z, parent, material);
		g.AddComponent<SphereCollider>().radius = 0.2f;
		g.AddComponent<Rigidbody>();
		return g;
	}

	static void Trigger(GameObject g, float radius) {
		SphereCollider c = g.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = true;
	}

	static T Gui<T>(string name) where T : Behaviour, new() { return new GameObject(name).AddComponent<T>(); }
	static Material Material(string name) { return new Material { name = name }; }
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// For Run the pitch is -20: the x rotation turns the forward axis (0, 0, 1) to about (0, 0.34,
	/// 0.94), so the camera at (0, -7, -7) looks up about 20° toward the column.
	/// </summary>
	static Transform MakeCamera(float y, float z, float pitch) {
		GameObject g = Make("Main Camera", 0, y, z);
		g.tag = "MainCamera";
		g.transform.eulerAngles = new Vector3(pitch, 0, 0);
		g.AddComponent<Camera>();
		g.AddComponent<AudioSource>();
		return g.transform;
	}

	// A falling prefab: the spawners place copies round the column.
	static GameObject Falling(string name, string tag, float y, float radius) {
		GameObject g = Shown(name, 0, y, 0);
		g.tag = tag;
		Trigger(g, radius);
		// Once out of the scene, the prefab is neither listed by Program.Show nor found by
		// GameObject.Find, and its trigger takes no part in the collision checks; only copies made
		// from it join the scene.
		Engine.Prefab(g);
		return g;
	}

	// The menu is a cube: its faces turn to the camera at 0°, 90° and 180°.
	static void Menu() {
		MakeCamera(0, -8, 0);
		GameObject menu = Make("Menu", 0, 0, 0);
		menu.AddComponent<AudioSource>();
		MenuButtons m = menu.AddComponent<MenuButtons>();
		Transform t = menu.transform;
		m.soundOnMaterial = Material("soundOn");
		m.soundOffMaterial = Material("soundOff");
		m.helpWallMaterial = Material("help");
		m.creditsWallMaterial = Material("credits");
		m.buttonClickSound = Clip("click");
		m.loadingTexture = Gui<GUITexture>("Loading");
		// The first five buttons sit at z = -2 on the face toward the camera, Help, Credits and
		// Back at x = 2 on a side face, and the wall at z = 2 on the back; as children of the cube
		// they turn with it.
		Button("StartButton", 0, 1, -2, t);
		m.soundButton = Button("SoundButton", -1, 0, -2, t, m.soundOnMaterial);
		Button("OptionsButton", 1, 0, -2, t);
		Button("MoreGamesButton", -1, -1, -2, t);
		Button("QuitButton", 1, -1, -2, t);
		Button("HelpButton", 2, 0.5f, -1, t);
		Button("CreditsButton", 2, 0.5f, 1, t);
		Button("BackButton", 2, -1, 0, t);
		m.wall = Button("WallPlane", 0, 0, 2, t, m.helpWallMaterial);
		Gui<GUIText>("GUITextBestScore");
		Gui<GUIText>("GUITextCoins");
	}

	static void Picker() {
		MakeCamera(0, -6, 0);
		GameObject selector = Make("Selector", 0, 0, 0);
		selector.AddComponent<AudioSource>();
		RotateNSelect r = selector.AddComponent<RotateNSelect>();
		r.vehicles = new GameObject[3];
		for (int i = 0; i < 3; i++)
			r.vehicles[i] = Shown("Ship" + (i + 1), 0, 0, 0, null, Material("ship" + (i + 1)));
		Button("LeftButton", -2, -1.5f, 0, null);
		Button("OkButton", 0, -1.5f, 0, null);
		Button("RightButton", 2, -1.5f, 0, null);
		r.buttonClickSound = Clip("click");
		r.loadingTexture = Gui<GUITexture>("Loading");
	}

	// The column stands on the y axis; things fall round it on a circle of radius 1.1 to 1.2, and the ship
	// flies on that circle in front of it, facing along it.
	static void Run() {
		Transform camera = MakeCamera(-7, -7, -20);
		// The pause buttons are children of the camera at local (1, 0, 3), so they move with it;
		// the loop stacks them at local y 0.75, 0.25, -0.25 and -0.75.
		GameObject buttons = Make("Buttons", 1, 0, 3, camera);
		string[] names = { "ResumeButton", "RestartButton", "MainMenuButton", "QuitButton" };
		for (int i = 0; i < names.Length; i++)
			Button(names[i], 0, 0.75f - 0.5f * i, 0, buttons.transform);

		GameObject game = Make("Game", 0, 0, 0);
		game.AddComponent<AudioSource>();
		Initialize init = game.AddComponent<Initialize>();
		KeyHandler keys = game.AddComponent<KeyHandler>();
		keys.buttonClickSound = Clip("click");
		keys.loadingTexture = Gui<GUITexture>("Loading");
		init.buttons = buttons;
		// The player cube and every ship start at (0, -5.5, -1.2), the point of the radius 1.2
		// circle nearest the camera.
		init.playerCube = Shown("PlayerCube", 0, -5.5f, -1.2f).transform;
		init.spaceShipPrefabs = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			GameObject ship = Shown("Ship" + (i + 1), 0, -5.5f, -1.2f, null, Material("ship" + (i + 1)));
			ship.transform.eulerAngles = new Vector3(0, 90, 0);
			Trigger(ship, 0.4f);
			ship.AddComponent<Rigidbody>();
			ship.AddComponent<AudioSource>();
			PlayerMove p = ship.AddComponent<PlayerMove>();
			p.lives = new GUITexture[3];
			p.soundCollectCoin = Clip("coin");
			p.soundHitEnemy = Clip("hit");
			p.soundCollectLife = Clip("shield");
			p.soundLowSpeed = Clip("low");
			p.soundHighSpeed = Clip("high");
			p.soundExplosion = Clip("explosion");
			Engine.Prefab(ship);
			init.spaceShipPrefabs[i] = ship;
		}

		Gui<GUIText>("GUITextScore").text = "0";
		Gui<GUIText>("GUITextBonus").text = "0";
		Gui<GUIText>("GUITextBestScore");
		Gui<GUIText>("GUITextLastScore");
		foreach (string icon in new[] { "GUIIconBestScore", "GUIIconLastScore", "GUIIconScoreBackground", "GUIIconLife1", "GUIIconLife2", "GUIIconLife3" })
			Gui<GUITexture>(icon);
		Shown("ShieldPlane", 0, -7.1f, -6);
		Shown("Skybox", 0, 0, 0).AddComponent<SkyboxRotation>();

		GameObject spawner = Make("Spawner", 0, 0, 0);
		// Coins and lives start at y = 6 and enemies at y = 0, all with trigger radius 0.3; both
		// enemy prefabs carry the tag "Enemy".
		GameObject coin = Falling("Coin", "Coin", 6, 0.3f);
		coin.AddComponent<BonusMove>();
		coin.AddComponent<RotateAround>();
		spawner.AddComponent<BonusCreate>().coinPrefab = coin.transform;
		EnemyCreate enemies = spawner.AddComponent<EnemyCreate>();
		enemies.enemyPrefab = Falling("Enemy", "Enemy", 0, 0.3f).AddComponent<EnemyMove>().transform;
		enemies.enemyPrefab2 = Falling("Enemy2", "Enemy", 0, 0.3f).AddComponent<EnemyMove>().transform;
		spawner.AddComponent<LifeCreate>().lifePrefab = Falling("Life", "Life", 6, 0.3f).AddComponent<LifeMove>().transform;
		RoadCreate road = spawner.AddComponent<RoadCreate>();
		road.materials = new[] { Material("road1"), Material("road2"), Material("road3") };
		GameObject beanstalk = Shown("Beanstalk", 0, 0, 0, null, road.materials[0]);
		beanstalk.AddComponent<RoadMove>();
		Engine.Prefab(beanstalk);
		road.beanstalkPrefab = beanstalk.transform;
	}
}
