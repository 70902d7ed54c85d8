// The scenes, built in code as the engine would load them from the scene files, with the names the scripts look up; missing art is an empty object.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// Engine.LoadLevel calls this after the old scene's roots are gone. Clearing controls first
	/// means only this scene's buttons can be pressed. Levels other than 0, 1 and 2 build nothing,
	/// so scene 3 holds only what was kept.
	/// </summary>
	public static void Build (int level) {
		Host.controls.Clear();
		if (level == 0) Start();
		if (level == 1) Menu();
		if (level == 2) Game();
	}

	/// <summary>
	/// Makes an object with the given component types and hangs it under parent; a null parent
	/// leaves it at the root.
	/// </summary>
	static GameObject Obj (string name, Transform parent, params Type[] types) {
		GameObject go = new GameObject(name, types);
		go.transform.parent = parent;
		return go;
	}

	static T Add<T> (string name, Transform parent = null) where T : Component => Obj(name, parent, typeof(T)).GetComponent<T>();

	/// <summary>
	/// Marks the object and all its children as a prefab, so the tree should be fully set up before
	/// this call. It is returned so it can be stored in the fields that Instantiate later copies.
	/// </summary>
	static GameObject Prefab (GameObject go) {
		Engine.MakePrefab(go);
		return go;
	}

	static BoxCollider Box (GameObject go, Vector3 center, Vector3 size, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Each group is its own root object. shown only sets alpha, which Host.Press ignores, so
	/// hiding a menu from presses also needs SetActive(false) or its flags off.
	/// </summary>
	static CanvasGroup Group (string name, bool shown) {
		CanvasGroup g = Add<CanvasGroup>(name);
		g.alpha = shown ? 1 : 0;
		return g;
	}

	/// <summary>
	/// Registers the button under its name and overwrites an earlier entry of the same name, so
	/// names need only be unique within one scene; the press value is dropped.
	/// </summary>
	static Button Button (string name, Transform parent, Action press) {
		Button b = Obj(name, parent, typeof(RectTransform), typeof(Button)).GetComponent<Button>();
		Host.controls[name] = (b, v => press());
		return b;
	}

	/// <summary>
	/// The MainCamera tag is what Camera.main looks up, as AsteroidScript does to shake it.
	/// </summary>
	static Camera MainCamera (Vector3 position, Vector3 euler) {
		Camera cam = Add<Camera>("Main Camera");
		cam.gameObject.tag = "MainCamera";
		cam.transform.position = position;
		cam.transform.rotation = Quaternion.Euler(euler);
		return cam;
	}

	// scene 0: the game manager and the music, kept across scenes
	static void Start () {
		GameMusicScript music = Obj("GameMusic", null, typeof(AudioSource), typeof(GameMusicScript)).GetComponent<GameMusicScript>();
		music.pauseMusic = Add<AudioSource>("pauseMusic", music.transform);
		foreach (string sound in new[] { "button_SFX", "powerupEnabled_SFX", "powerupDisabled_SFX", "outOfFire_SFX", "UFOPass_SFX" })
			Add<AudioSource>(sound, music.transform);
		// gameMusic is set here, before GameManagerScript.Start runs in the next Step, keeps both
		// objects across loads and opens the menu.
		Add<GameManagerScript>("GameManager").gameMusic = music;
	}

	// scene 1: the menu
	static void Menu () {
		MainCamera(new Vector3(0, 20, -30), new Vector3(30, 0, 0));
		StartSpawner s = Add<StartSpawner>("StartSpawner");
		s.alien = Prefab(new GameObject("Alien"));
		s.weed = Prefab(new GameObject("Weed"));
		s.titleText = Add<GUIText>("TitleText");
		s.titleText.transform.position = new Vector3(0.5f, 0.8f, 0);
		s.playText = Add<GUIText>("PlayText");
		s.playText.transform.position = new Vector3(0.5f, 0.5f, 0);
		s.playText.text = "Play";
		s.canvasScaler = Add<CanvasScaler>("Canvas");
		s.shareTexture = new Texture2D(512, 512);
		// Starts opaque, at alpha 1.
		s.fadeInOut = Group("Fade", true);
		s.playMenu = Group("PlayMenu", true);
		string[] names = { "play", "help", "settings", "share", "rate" };
		// Paired by index with names, so both arrays must keep the same order and length.
		Action[] handlers = { s.OnPlay, s.OnHelp, s.OnSettings, s.OnShare, s.OnRate };
		for (int i = 0; i < names.Length; i++) {
			Button b = Button(names[i], s.playMenu.transform, handlers[i]);
			// Each button sits 150 below the previous one, from play at 0 to rate at -600. The
			// shake delays run from 0 to 1.2 s in steps of 0.3.
			b.transform.localPosition = new Vector3(0, -150 * i, 0);
			ButtonShake shake = b.gameObject.AddComponent<ButtonShake>();
			shake.startDelay = 0.3f * i;
			shake.buttonCount = names.Length;
		}
		s.helpMenu = Group("HelpMenu", false);
		// Inactive, so Host.Press refuses the help menu's and the settings menu's controls, the
		// slider among them, until the menu is activated.
		s.helpMenu.gameObject.SetActive(false);
		s.settingsMenu = Group("SettingsMenu", false);
		s.settingsMenu.gameObject.SetActive(false);
		s.qualitySlider = Add<Slider>("QualitySlider", s.settingsMenu.transform);
		s.qualityText = Add<Text>("QualityText", s.settingsMenu.transform);
		// Sets the slider's value and then calls the handler with the same value, as dragging the
		// slider would.
		Host.controls["slider"] = (s.qualitySlider, v => {
			s.qualitySlider.value = v;
			s.OnQualityChanged(v);
		});
	}

	// scene 2: the field, the fire, the UFOs and the pause menu
	static void Game () {
		// Looks straight down from 100 above the field.
		Camera cam = MainCamera(new Vector3(0, 100, 5), new Vector3(90, 0, 0));
		WeedSpawnerScript weedSpawner = cam.gameObject.AddComponent<WeedSpawnerScript>();
		cam.gameObject.AddComponent<CamShakeScript>();
		// AsteroidScript.Impact finds this by name and shakes it as well as the main camera.
		Obj("SkyCam", null, typeof(Camera), typeof(CamShakeScript)).transform.position = new Vector3(0, 100, 5);
		// A box 200 by 200 round z = 10, with its top face at y = 0.
		Box(new GameObject("Ground"), new Vector3(0, -1, 10), new Vector3(200, 2, 200), false);
		GameObject field = new GameObject("FieldTrigger");
		field.tag = "FieldTrigger";
		// Covers x from -30.5 to 31.5 and z from -50.5 to 39.5. AlienScript's goals at z = -46,
		// with x from -30 to 30, lie inside.
		Box(field, new Vector3(0.5f, 0, -5.5f), new Vector3(62, 4, 90), true);

		// particle x and y lie on the ground's x and -z - 4
		ParticleSystem weeds = Obj("WeedParticles", null, typeof(ParticleSystem), typeof(Renderer)).GetComponent<ParticleSystem>();
		weeds.transform.position = new Vector3(0, 0, -4);
		weeds.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
		weeds.maxParticles = 2000;
		// Host treats particles still at this point as not yet laid.
		weeds.emitPosition = new Vector3(0, 100, 0);
		weedSpawner.particleSystem = weeds;

		GameObject fireObject = Obj("Fire", null, typeof(Rigidbody), typeof(FireController));
		// At z = -75, beyond the field trigger's near edge at -50.5.
		fireObject.transform.position = new Vector3(0, 0.5f, -75);
		// A solid box. The alien's own box is a trigger, and its OnTriggerStay shows the quick
		// shield when it touches the FireController.
		Box(fireObject, Vector3.zero, new Vector3(2, 12, 2), false);
		FireController fire = fireObject.GetComponent<FireController>();
		fire.weedParticles = weeds;
		fire.fireParticles = Add<ParticleSystem>("FireTrail", fireObject.transform);
		fire.fireParticles.enableEmission = false;
		fire.powerBar = new GameObject("PowerBar");
		fire.powerBar.transform.localScale = new Vector3(4, 0.3f, 1);
		fire.asteroidBar = new GameObject("AsteroidBar");
		fire.asteroidBar.transform.localScale = new Vector3(2, 0.3f, 1);
		fire.bonusBar = Obj("BonusBar", null, typeof(Renderer), typeof(BlinkScript));
		fire.bonusBar.GetComponent<BlinkScript>().enabled = false;
		fire.bonusBarEffect = Add<ParticleSystem>("BonusBarEffect", fire.bonusBar.transform);
		fire.scoreText = Add<GUIText>("Score");
		fire.scoreText.transform.position = new Vector3(0.5f, 0.95f, 0);
		fire.asteroidCountText = Add<TextMesh>("AsteroidCount");
		fire.sceneSmoke = Add<ParticleSystem>("SceneSmoke");
		fire.sceneSmoke.maxParticles = 100;
		fire.starParticles = Add<ParticleSystem>("Stars");
		// Shared with PauseScript below, so both fade the same group.
		fire.fadeInOut = Group("Fade", true);

		GameObject smoke = Obj("Smoke", null, typeof(SmokeScript));
		// The trigger an alien stands in to take smoke damage through OnTriggerStay.
		Box(smoke, new Vector3(0, 6, 0), new Vector3(3, 16, 3), true);
		Obj("SmokeParticles", smoke.transform, typeof(ParticleSystem), typeof(Renderer)).GetComponent<ParticleSystem>().maxParticles = 30;
		GameObject cube = Obj("Cube", smoke.transform);
		Box(cube, Vector3.zero, new Vector3(2.5f, 2, 2.5f), true);
		smoke.GetComponent<SmokeScript>().pathfindingCube = cube;
		// Made a prefab only after the child cube is set up, so the whole tree is marked.
		fire.smoke = Prefab(smoke);
		fire.fireBall = Prefab(Obj("FireBall", null, typeof(FireBallScript)));
		fire.asteroid = Prefab(Obj("Asteroid", null, typeof(AsteroidScript)));
		fire.bonusNumber = Prefab(Obj("BonusNumber", null, typeof(GUIText), typeof(BonusNumbersScript)));
		fire.outOfFireEffect = Add<ParticleSystem>("OutOfFireEffect");
		Prefab(fire.outOfFireEffect.gameObject);

		// AlienScript.Start finds the children named Health and QuickShield, built below, so those
		// names must stay. Its health bar width comes from Health's x scale, which is 2.
		GameObject alien = Obj("Alien", null, typeof(Rigidbody), typeof(Seeker), typeof(AlienScript));
		Box(alien, Vector3.zero, new Vector3(2, 4, 2), true);
		// Adds 5000 to the cost of entering a node tagged 1.
		alien.GetComponent<Seeker>().tagPenalties[1] = 5000;
		foreach (string bar in new[] { "HealthBG", "Health" }) {
			GameObject b = Obj(bar, alien.transform, typeof(Renderer), typeof(AlienPowerBarScript));
			b.transform.localPosition = new Vector3(0, 3, 0);
			b.transform.localScale = new Vector3(2, 0.3f, 1);
		}
		GameObject shield = Obj("QuickShield", alien.transform, typeof(AlienQuickShieldScript));
		Obj("Sphere", shield.transform, typeof(Renderer));
		shield.SetActive(false);
		Prefab(alien);

		// The graph must be set here, before LoadLevel wakes the new objects, because AstarPath
		// scans in Awake. 40 by 63 nodes spaced 2 apart put the node centres from x -39 to 39 and
		// from z -49.5 to 74.5.
		AstarPath astar = Add<AstarPath>("A*");
		astar.graph.center = new Vector3(0, 0, 12.5f);
		astar.graph.width = 40;
		astar.graph.depth = 63;
		astar.graph.nodeSize = 2;

		UFOScript ufo = Obj("UFO", null, typeof(AudioSource), typeof(UFOScript)).GetComponent<UFOScript>();
		Box(ufo.gameObject, Vector3.zero, new Vector3(8, 2, 8), false);
		// The alien prefab itself, not a copy.
		ufo.alien = alien;
		ufo.beam = Obj("Beam", ufo.transform);
		ufo.beam.SetActive(false);
		UFOPickupScript pickup = Obj("UFOPickup", null, typeof(AudioSource), typeof(UFOPickupScript)).GetComponent<UFOPickupScript>();
		pickup.transform.position = new Vector3(0, 60, 120);
		Obj("default", pickup.transform, typeof(Renderer));
		Obj("inside", pickup.transform, typeof(Renderer));
		pickup.beam = Obj("Beam", pickup.transform);
		pickup.beam.SetActive(false);

		PauseScript pause = Obj("PauseUI", null, typeof(CanvasScaler), typeof(PauseScript)).GetComponent<PauseScript>();
		pause.canvasScaler = pause.GetComponent<CanvasScaler>();
		pause.fadeInOut = fire.fadeInOut;
		// At the root with no canvas group above it, so the only checks Host.Press makes are that
		// it is active and interactable.
		pause.inGamePauseButton = Button("pause", null, pause.OnPauseButton);
		pause.pauseMenu = Group("PauseMenu", false);
		// With both flags off, Host.Press refuses the menu's buttons until the flags are switched
		// on.
		pause.pauseMenu.interactable = pause.pauseMenu.blocksRaycasts = false;
		// Uses the same handler as the pause button.
		Button("resume", pause.pauseMenu.transform, pause.OnPauseButton);
		Button("replay", pause.pauseMenu.transform, pause.OnReplay);
		Button("home", pause.pauseMenu.transform, pause.OnHome);
		Button("share", pause.pauseMenu.transform, pause.OnShare);
		Button("end", pause.pauseMenu.transform, pause.OnEnd);
		Button("rate", pause.pauseMenu.transform, pause.OnRate);
		Button("help", pause.pauseMenu.transform, pause.OnHelp);
		pause.helpMenu = Group("PauseHelp", false);
		pause.screenshotBG = Add<RawImage>("ScreenshotBG", pause.pauseMenu.transform);
		pause.screenshotImage = Add<RawImage>("Screenshot", pause.pauseMenu.transform);
		// Both start fully transparent; Host reports the screenshot's alpha.
		pause.screenshotBG.color = pause.screenshotImage.color = Color.clear;
	}
}
