using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests {
	public LevelTests () { Game.Reset(); }

	static readonly Type[] Levels = { typeof(IntroScene), typeof(MiestasScene), typeof(SachtaScene), typeof(MiskasScene), typeof(FabrikasScene),
		typeof(Fabrikas2Scene), typeof(PelkeScene), typeof(OlaScene), typeof(NamasScene), typeof(SapnasScene), typeof(HrotorgScene) };
	static readonly int[] Index = { 20, 0, 1, 2, 4, 5, 6, 7, 8, 9, 10 };

	UIControls hud;
	GameObject frontBg;
	readonly Dictionary<string, VCButtonBase> vc = new Dictionary<string, VCButtonBase>();

	// A level as a scene holds it: settings with Registry, the scene script with its front background, the player
	// on the ground, the main camera, and the HUD (UIControls tagged "Controls", its parts and the VC buttons).
	BaseScene Enter (Type type, Vector3 at = default(Vector3), Action<Registry, BaseScene> fill = null) {
		BaseScene scene = null;
		vc.Clear();
		Game.Scene(() => {
			Registry reg = Game.Obj("Settings").AddComponent<Registry>();
			scene = (BaseScene)Game.Obj("Scene").AddComponent(type);
			type.GetField("frontBg").SetValue(scene, frontBg = Game.Obj("FrontBg"));
			reg.sceneObject = scene.gameObject;
			reg.players = new[] { Game.Player(at).gameObject };
			Game.Box("Ground", at + new Vector3(0, -0.6f, 0), new Vector3(1000, 1, 1000));
			Game.Obj("Main Camera", at + new Vector3(0, 2, -10), "MainCamera").AddComponent<Camera>().gameObject.AddComponent<CameraController>().target = reg.players[0];
			hud = Game.Obj("Controls", default(Vector3), "Controls").AddComponent<UIControls>();
			foreach (string part in "leftB pauseB skipB optionsPanel settingsPanel buyB ribbon audioOff controlsOff qualityOn loadingLabel".Split(' '))
				typeof(UIControls).GetField(part).SetValue(hud, Game.Obj(part));
			hud.timeLabel = Game.Obj("Time").AddComponent<UILabel>().gameObject;
			hud.scoreLabel = Game.Obj("Score").AddComponent<UILabel>().gameObject;
			foreach (string name in "Pause Buy Skip Settings Menu Continue Audio Controls Back LowQ MediumQ HighQ".Split(' ')) {
				vc[name] = Game.Obj(name).AddComponent<VCButtonBase>();
				vc[name].vcName = name;
			}
			if (fill != null) fill(reg, scene);
		});
		return scene;
	}

	void Tap (string button) { vc[button].Press(); Host.Frame(); vc[button].Release(); }
	static void Key (KeyCode key) { Host.Press(key); Host.Frame(); Host.Release(key); }
	static bool Until (Func<bool> done, float seconds = 10f) {
		for (int i = 0; i < seconds / Host.frameTime && !done(); i++) Host.Frame();
		return done();
	}

	// Leaves the level the way the game does after `leave`: a 1 s fade to black, then the front background and the
	// loading label, then `level` loads 0.1 s later.
	void Leave (Action leave, string level) {
		leave();
		Host.Seconds(0.5f);
		Assert.InRange(ScreenFade.CurrentAlpha, 0.3f, 0.7f);
		GameObject label = hud.loadingLabel;
		Assert.True(Until(() => label.active, 1f));
		Assert.Equal(1f, ScreenFade.CurrentAlpha);
		Assert.True(frontBg.active);
		Assert.Equal("", Application.loadedLevelName);
		Host.Seconds(0.2f);
		Assert.Equal(level, Application.loadedLevelName);
	}

	[Fact]
	public void EnterAndLeaveLevel () {
		for (int i = 0; i <= Levels.Length; i++) {
			Game.Reset();
			bool skip = i == Levels.Length;  // Miestas once more: Skip sets the flag "miestas", which reloads it
			Type type = skip ? typeof(MiestasScene) : Levels[i];
			Enter(type);
			Assert.Equal(skip ? 0 : Index[i], Registry.sceneIndex);
			Host.Seconds(0.6f);
			Assert.False(frontBg.active);
			Assert.InRange(ScreenFade.CurrentAlpha, 0.9f, 1f);
			Host.Seconds(2f);
			Assert.Equal(0f, ScreenFade.CurrentAlpha);
			if (skip) Leave(() => Tap("Skip"), "miestas04");
			else Leave(() => Key(KeyCode.M), type == typeof(IntroScene) ? "menu02" : "menu");
			if (type == typeof(IntroScene)) Assert.Equal(-1, Registry.sceneIndex);
			Assert.Equal(0f, ScreenFade.CurrentAlpha);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void SavesLoadOnlyWhenStartedDirectlyAndFadeEndLeavesOnlyAfterLoadMenu () {
		foreach (Type type in Levels)
			foreach (bool direct in new[] { true, false }) {
				Game.Reset();
				PlayerPrefs.SetInt("audioOn", 0);
				if (!direct) Registry.sceneIndex = Registry.MIESTAS_INDEX;  // as the menu leaves it
				Enter(type);
				Assert.Equal(!direct || type == typeof(IntroScene), Registry.audioOn);
				Host.Seconds(5f);
				Assert.False(hud.loadingLabel.active);
				Assert.Equal("", Application.loadedLevelName);
			}
	}

	// The chasers: scene, chaser, where the player stands, where a caught player is put back.
	static readonly (Type scene, Type chaser, Vector3 at, Vector3 spot)[] Chases = {
		(typeof(MiskasScene), typeof(Meska), new Vector3(350, 0, -51.31569f), new Vector3(340.6866f, 16.70801f, -51.31569f)),
		(typeof(PelkeScene), typeof(Bebras), new Vector3(170, 0, -51.019644f), new Vector3(181.3874f, 16.707792f, -51.019644f)),
		(typeof(NamasScene), typeof(Benas), new Vector3(150, 0, -52.045753f), new Vector3(163.24021f, 21.657511f, -52.045753f)) };

	// The chase level: the chaser 8 aside, the key 2 aside and the chaser's wake-up (Miskas: the bear action,
	// Pelke: the floor action waking the key's BebrasWakeUp, Namas: the BenasWakeUp trigger); returns the wake-up.
	GameObject Chase ((Type scene, Type chaser, Vector3 at, Vector3 spot) c, out Meska chaser, out GameObject key) {
		Meska m = null; GameObject k = null, wake = null;
		Vector3 at = c.at;
		Enter(c.scene, at, (reg, scene) => {
			reg.players[0].GetComponent<BotCtrl>().moveAxis = "X";  // these levels run along x
			m = (Meska)Game.Obj("Chaser", at + new Vector3(8, 0, 0)).AddComponent(c.chaser);
			k = Game.Obj("Key", at + new Vector3(2, 1, 0));
			k.AddComponent<InventoryItem>();
			wake = Game.Obj("WakeUp");
			scene.GetType().GetField(c.chaser == typeof(Meska) ? "meska" : c.chaser == typeof(Bebras) ? "bebras" : "benas").SetValue(scene, m.gameObject);
			scene.GetType().GetField("keyPart").SetValue(scene, k);
			if (c.chaser == typeof(Meska)) wake.AddComponent<Action_Miskas_Bear_WakeUp_10>().target = m.gameObject;
			if (c.chaser == typeof(Benas)) wake.AddComponent<BenasWakeUp>().target = m.transform;
			if (c.chaser == typeof(Bebras)) {
				BebrasWakeUp b = k.AddComponent<BebrasWakeUp>();
				b.target = m.transform;
				b.active = false;
				wake.AddComponent<Action_PelkeFloor>().keyPart = k;
			}
		});
		chaser = m; key = k;
		return wake;
	}

	[Fact]
	public void CaughtAndReset () {
		foreach (var c in Chases) {
			Game.Reset();
			Meska chaser; GameObject key;
			GameObject wake = Chase(c, out chaser, out key);
			BotCtrl player = Registry.player.GetComponent<BotCtrl>();
			Vector3 keyStart = key.transform.position, chaserStart = chaser.transform.position;
			Host.Seconds(5f);
			key.SendMessage("OnTriggerEnter", player.collider);
			Assert.True(player.GetComponent<Inventory>().ItemExists(key));
			if (wake.GetComponent<BenasWakeUp>()) wake.SendMessage("OnTriggerEnter", player.collider);
			else wake.GetComponent<BaseAction>().ExecuteCommand("Execute");
			Assert.True(Until(() => player.isDizzy, 3f));
			Assert.InRange(Vector3.Distance(chaser.transform.position, player.transform.position), 0f, 1.01f);
			Assert.True(Until(() => ScreenFade.CurrentAlpha == 1f, 6f));
			Host.Frame();
			Assert.False(player.isDizzy);
			Assert.Equal(chaserStart, chaser.transform.position);
			Assert.False(player.GetComponent<Inventory>().ItemExists(key));
			Assert.Equal(keyStart + (c.chaser == typeof(Bebras) ? new Vector3(0, -3, 0) : Vector3.zero), key.transform.position);
			Assert.Equal(c.spot.x, player.transform.position.x, 3);
			Assert.Equal(c.spot.z, player.transform.position.z, 3);
			Assert.True(Until(() => ScreenFade.CurrentAlpha == 0f, 2.1f));
			Assert.Empty(Host.errors);
		}
	}
}
