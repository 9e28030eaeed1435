// The start. A Unity game starts when the engine loads its first scene; the engine and the scenes are
// not here, so this program plays the engine's part and no more: it builds, in code, the objects each
// scene holds (with the game's own components), runs frames with scripted input through the stand-in
// host, and builds the next scene whenever the game calls Application.LoadLevel.
// The run: player select ("menu02") -> level select ("menu") -> the first level ("miestas04") -> "menu".
using System;
using UnityEngine;

static class Program {
	static GameObject player, coin;
	static int sceneStart;
	static int menuVisits;

	static void Main () {
		Host.sceneBuilder = Build;
		Host.Load(() => Build("menu02"));
		for (int frame = 1; frame <= 2000 && menuVisits < 2; frame++) {
			Script(Application.loadedLevelName == "" ? "menu02" : Application.loadedLevelName, Time.frameCount - sceneStart);
			Host.Frame();
			if (frame % 25 == 0) Report();
		}
		Host.Seconds(1f);
		Report();
	}

	// The scripted input: what a player does on each screen, by frames since the screen was built.
	static void Script (string scene, int t) {
		if (scene == "menu02") {
			At(t, 1.5f, "menu02: Next", () => Tap("Next"));
			At(t, 2.0f, "menu02: Choose", () => Tap("Choose"));
		} else if (scene == "menu") {
			At(t, 1.6f, "menu: Play", () => Tap("Play"));
		} else if (scene == "miestas04") {
			At(t, 1.0f, "miestas04: hold Right", () => VCButtonBase.GetInstance("Right").Press());
			At(t, 2.0f, "miestas04: the player touches the coin", () => coin.SendMessage("OnTriggerEnter", player.collider));
			At(t, 3.0f, "miestas04: release Right, press M", () => { VCButtonBase.GetInstance("Right").Release(); Host.Press(KeyCode.M); });
			At(t, 3.1f, null, () => Host.Release(KeyCode.M));
		}
	}

	static void At (int t, float seconds, string step, Action act) {
		if (t == Mathf.RoundToInt(seconds / Host.frameTime)) {
			if (step != null) Console.WriteLine("== " + step);
			act();
		}
	}

	// A touch on an on-screen button: pressed now, lifted a frame later.
	static void Tap (string button) {
		VCButtonBase b = VCButtonBase.GetInstance(button);
		b.Press();
		Host.Frame();
		b.Release();
	}

	static void Report () {
		string at = player ? player.transform.position.ToString() : "-";
		Console.WriteLine(string.Format("[{0,6:F2}s] scene={1} player={2} score={3}/{5} fade={4:F2} billing={6} ({8}) bought={7}", Time.time,
			Application.loadedLevelName == "" ? "menu02" : Application.loadedLevelName, at, Registry.score, ScreenFade.CurrentAlpha, Registry.totalScore,
			Registry.isBillingSupported ? "supported" : "-", Registry.nupirkta, GoogleIAB.lastRequest));
	}

	// ---- the scenes ----

	static void Build (string scene) {
		Console.WriteLine("== build scene " + scene);
		sceneStart = Time.frameCount;
		player = coin = null;
		if (scene == "menu02") PlayerSelect();
		else if (scene == "menu") { menuVisits++; LevelSelect(); }
		else if (scene == "miestas04") Miestas();
	}

	static GameObject Obj (string name, Vector3 position = default(Vector3), GameObject parent = null) {
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		return go;
	}

	static GameObject Button (string name) {
		GameObject go = Obj(name + "Button");
		go.AddComponent<BoxCollider>();
		VCButtonWithBehaviours b = go.AddComponent<VCButtonWithBehaviours>();
		b.vcName = name;
		b.upStateObject = Obj("up", Vector3.zero, go);
		b.pressedStateObject = Obj("pressed", Vector3.zero, go);
		return go;
	}

	static GameObject[] Row (string name, int count, float spacing) {
		GameObject[] row = new GameObject[count];
		for (int i = 0; i < count; i++) row[i] = Obj(name + " " + i, new Vector3(i * spacing, 0, 0));
		return row;
	}

	static GameObject MainCamera (Vector3 position) {
		GameObject cam = Obj("Main Camera", position);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam;
	}

	static void PlayerSelect () {
		GameObject[] characters = Row("Character", 3, 4);
		MainCamera(new Vector3(0, 1, -6)).AddComponent<Swap>().objects = characters;
		Obj("Billing").AddComponent<GooIABEventListener>();  // hears billing's answer to PlayerScene's init
		PlayerScene screen = Obj("PlayerScene").AddComponent<PlayerScene>();
		screen.players = characters;
		screen.loadingLabel = Obj("Loading");
		foreach (string b in new[] { "Next", "Prev", "Choose" }) Button(b);
	}

	static void LevelSelect () {
		MainCamera(new Vector3(0, 0, -10));
		MenuScene menu = Obj("MenuScene").AddComponent<MenuScene>();
		menu.gallery_demo = Obj("Gallery demo");
		menu.gallery_demo.AddComponent<UniflowGallery>().photoList.AddRange(Row("Thumbnail", 4, 2));
		menu.gallery_full = Obj("Gallery full");
		menu.gallery_full.AddComponent<UniflowGallery>().photoList.AddRange(Row("Thumbnail", 10, 2));
		menu.lockIcon = Obj("Lock");
		menu.loadingLabel = Obj("Loading");
		menu.stars = Row("Star", 3, 1);
		menu.players = Row("Player preview", 3, 1);
		menu.scenes[0] = "miestas04";
		Button("Play");
		Button("Choose");
	}

	static void Miestas () {
		GameObject settings = Obj("Settings");
		Registry registry = settings.AddComponent<Registry>();
		settings.AddComponent<MiestasScene>();
		registry.sceneObject = settings;

		player = Obj("Player", new Vector3(0, 0, 0));
		player.tag = "Player";
		player.AddComponent<Rigidbody>().freezeRotation = true;
		player.AddComponent<CapsuleCollider>();
		player.AddComponent<AudioSource>();
		player.AddComponent<Inventory>();
		player.AddComponent<BotCtrl>();
		registry.players = new[] { player };

		Obj("Ground", new Vector3(0, -0.5f, 50)).AddComponent<BoxCollider>().size = new Vector3(20, 1, 200);
		coin = Obj("Coin", new Vector3(0, 1, 3));
		coin.AddComponent<SphereCollider>().isTrigger = true;
		coin.AddComponent<Coin>();
		registry.coin = Obj("Drop coin");
		registry.coin.AddComponent<Coin>();
		registry.coin.SetActive(false);

		GameObject hud = Obj("HUD");
		hud.tag = "Controls";
		UIControls controls = hud.AddComponent<UIControls>();
		controls.timeLabel = Obj("Time", Vector3.zero, hud);
		controls.timeLabel.AddComponent<UILabel>();
		controls.scoreLabel = Obj("Score", Vector3.zero, hud);
		controls.scoreLabel.AddComponent<UILabel>();
		controls.loadingLabel = Obj("Loading", Vector3.zero, hud);
		controls.leftB = Button("Left");
		controls.rightB = Button("Right");
		controls.jumpB = Button("A");
		controls.pauseB = Button("Pause");

		MainCamera(new Vector3(0, 2, -10)).AddComponent<CameraController>().target = player;
	}
}
