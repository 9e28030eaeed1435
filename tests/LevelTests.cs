/*
 * Drives each level's scene script on the test host and checks fades, leaving, saved settings,
 * chasers, the HUD, the clock, intro skipping, debug slot keys and the Hrotorg finale. Enter
 * builds a level through Game.Level and adds the scene's front background and a HUD whose VC
 * buttons are kept in vc by name, so Tap can press them. Time moves only through Host.Frame,
 * Host.Frames and Host.Seconds, and Until steps frames until a condition holds. The fields hud,
 * frontBg, chaser, key, wake and player are set by the latest Enter or Chase and read by the
 * asserts after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes a new instance for every test, so the constructor gives each test a fresh start;
/// tests that build several levels also call Game.Reset once per pass.
/// </summary>
public class LevelTests {
	public LevelTests () { Game.Reset(); }

	/// <summary>
	/// Levels and Index run in parallel, eleven entries each: Index[i] is the Registry.sceneIndex
	/// that EnterAndLeaveLevel expects after entering Levels[i], so both arrays must keep the same
	/// order.
	/// </summary>
	static readonly Type[] Levels = { typeof(IntroScene), typeof(MiestasScene), typeof(SachtaScene), typeof(MiskasScene), typeof(FabrikasScene),
		typeof(Fabrikas2Scene), typeof(PelkeScene), typeof(OlaScene), typeof(NamasScene), typeof(SapnasScene), typeof(HrotorgScene) };
	/// <summary>
	/// For example, IntroScene at position 0 expects 20, and SachtaScene at position 2 expects 1.
	/// </summary>
	static readonly int[] Index = { 20, 0, 1, 2, 4, 5, 6, 7, 8, 9, 10 };

	UIControls hud;
	GameObject frontBg;
	/// <summary>
	/// Maps each button's vcName to its VCButtonBase, so Tap can reach a button by that name.
	/// </summary>
	readonly Dictionary<string, VCButtonBase> vc = new Dictionary<string, VCButtonBase>();

	// A level as Game.Level builds it, with the scene's front background and the HUD.
	void Enter (Type type, Vector3 at = default(Vector3), Action<Registry, BaseScene> fill = null) {
		// Emptied so the map holds only the buttons of the level being built.
		vc.Clear();
		// The lambda runs inside the same load as the level, so the scene script's Awake and
		// OnEnable already see frontBg and the HUD.
		Game.Level(type, reg => {
			BaseScene scene = (BaseScene)reg.sceneObject.GetComponent(type);
			// Each scene type declares its own public frontBg field, so it is set by reflection on
			// the concrete type; a type without that field makes GetField return null and this
			// line throw.
			type.GetField("frontBg").SetValue(scene, frontBg = Game.Obj("FrontBg"));
			BuildHud();
			// fill runs last, so it can still change hud (for example hud.hide) and the scene's
			// fields before the load ends.
			if (fill != null) fill(reg, scene);
		}, at);
	}

	// The HUD: UIControls on the object tagged "Controls", its parts, and the VC buttons (Pause, Skip and Buy are
	// its pauseB, skipB and buyB).
	void BuildHud () {
		hud = Game.Obj("Controls", default(Vector3), "Controls").AddComponent<UIControls>();
		// Ten buttons, each on its own object, with vcName equal to its key in vc.
		foreach (string name in "Pause Buy Skip Settings Menu Continue Audio Controls Back LowQ".Split(' '))
			(vc[name] = Game.Obj(name).AddComponent<VCButtonBase>()).vcName = name;
		// Each name must match a public field of UIControls; the parts are plain objects that the
		// HUD switches on and off.
		foreach (string part in "leftB optionsPanel settingsPanel ribbon audioOff controlsOff qualityOn loadingLabel".Split(' '))
			typeof(UIControls).GetField(part).SetValue(hud, Game.Obj(part));
		hud.pauseB = vc["Pause"].gameObject; hud.skipB = vc["Skip"].gameObject; hud.buyB = vc["Buy"].gameObject;
		// The labels carry a UILabel, so Text can read what the HUD writes to them.
		hud.timeLabel = Game.Obj("Time").AddComponent<UILabel>().gameObject;
		hud.scoreLabel = Game.Obj("Score").AddComponent<UILabel>().gameObject;
	}
	string Text (GameObject label) { return label.GetComponent<UILabel>().text; }

	/// <summary>
	/// The button is held for exactly one frame, so anything that polls it each frame sees the
	/// press once.
	/// </summary>
	void Tap (string button) { vc[button].Press(); Host.Frame(); vc[button].Release(); }
	static void Key (KeyCode key) { Host.Press(key); Host.Frame(); Host.Release(key); }
	/// <summary>
	/// Steps at most seconds / Host.frameTime frames and stops early once done is true; the final
	/// done() call lets a condition met on the last frame still count. With a 0.02 s frame, a 1 s
	/// limit allows up to 50 frames.
	/// </summary>
	static bool Until (Func<bool> done, float seconds = 10f) {
		for (int i = 0; i < seconds / Host.frameTime && !done(); i++) Host.Frame();
		return done();
	}

	// After `leave`: a 1 s fade to black, then the front background and the loading label, `level` loads 0.1 s later.
	void Leave (Action leave, string level) {
		leave();
		Host.Seconds(0.5f);
		// Half a second into the 1 s fade, the alpha must be between fully clear and black, which
		// shows the fade is under way but not finished.
		Assert.InRange(ScreenFade.CurrentAlpha, 0.3f, 0.7f);
		Assert.True(Until(() => hud.loadingLabel.active, 1f));
		// At black, no level has loaded yet: the name is still empty until the 0.1 s delay has
		// passed.
		Assert.True(ScreenFade.CurrentAlpha == 1f && frontBg.active && Application.loadedLevelName == "");
		// 0.2 s covers the 0.1 s delay with some margin.
		Host.Seconds(0.2f);
		Assert.Equal(level, Application.loadedLevelName);
	}

	[Fact]
	public void EnterAndLeaveLevel () {
		for (int i = 0; i <= Levels.Length; i++) {
			// Reset on each pass, so sceneIndex and other statics from the previous level don't
			// carry over.
			Game.Reset();
			bool skip = i == Levels.Length;  // Miestas once more: Skip sets the flag "miestas", which reloads it
			Type type = skip ? typeof(MiestasScene) : Levels[i];
			Enter(type);
			// The extra pass enters Miestas, whose expected index 0 matches Index[1].
			Assert.Equal(skip ? 0 : Index[i], Registry.sceneIndex);
			// At 0.6 s the front background is gone but the screen is still nearly black; by 2.6 s
			// the opening fade has fully cleared.
			Host.Seconds(0.6f);
			Assert.True(!frontBg.active && ScreenFade.CurrentAlpha > 0.9f);
			Host.Seconds(2f);
			Assert.Equal(0f, ScreenFade.CurrentAlpha);
			if (skip || type == typeof(IntroScene)) Leave(() => Key(KeyCode.Return), skip ? "miestas04" : "menu02");  // Skip
			else Leave(() => Key(KeyCode.M), "menu");
			// After the load the fade is back to clear, and leaving Intro also resets sceneIndex
			// to -1.
			Assert.True(ScreenFade.CurrentAlpha == 0f && (type != typeof(IntroScene) || Registry.sceneIndex == -1));
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void SavesLoadOnlyWhenStartedDirectlyAndFadeEndLeavesOnlyAfterLoadMenu () {
		// Each level is entered twice: once started directly, with sceneIndex as at launch, and
		// once as if entered from the menu.
		foreach (Type type in Levels)
			foreach (bool direct in new[] { true, false }) {
				Game.Reset();
				// Both saved settings are stored as off, so a load shows: it would make audioOn
				// false and the quality level 0.
				PlayerPrefs.SetInt("audioOn", 0);
				PlayerPrefs.SetInt("currentQuality", 0);
				if (!direct) Registry.sceneIndex = Registry.MIESTAS_INDEX;  // as the menu leaves it
				Enter(type);
				// The saved values are expected to load only for levels started directly, except
				// Intro, which keeps audio on either way.
				Assert.Equal(!direct || type == typeof(IntroScene), Registry.audioOn);
				Assert.Equal(Registry.audioOn, !AudioListener.pause);  // loaded settings reach the engine
				// Quality follows the same rule: 2 when the saved settings were not loaded, 0 when
				// they were.
				Assert.Equal(Registry.audioOn ? 2 : 0, QualitySettings.GetQualityLevel());
				if (!direct) continue;
				Host.Seconds(5f);  // every opening fade has ended
				// The end of the opening fade must not start the leave path: no loading label and
				// no level load.
				Assert.True(!hud.loadingLabel.active && Application.loadedLevelName == "");
			}
	}

	// The chasers: scene, chaser, where the player stands, where a caught player is put back.
	static readonly (Type scene, Type chaser, Vector3 at, float spotX)[] Chases = {
		(typeof(MiskasScene), typeof(Meska), new Vector3(350, 0, -51.31569f), 340.6866f),
		(typeof(PelkeScene), typeof(Bebras), new Vector3(170, 0, -51.019644f), 181.3874f),
		(typeof(NamasScene), typeof(Benas), new Vector3(150, 0, -52.045753f), 163.24021f) };

	/// <summary>
	/// Set by Chase. chaser is typed Meska, so the cast in Chase only succeeds if Bebras and Benas
	/// are Meska or derive from it.
	/// </summary>
	Meska chaser; GameObject key, wake; BotCtrl player;

	// The chase level, run along x: the chaser 8 aside, the key 2 aside and the chaser's wake-up (Miskas: the bear
	// action, Pelke: the floor action waking the key's BebrasWakeUp, Namas: the BenasWakeUp trigger).
	void Chase ((Type scene, Type chaser, Vector3 at, float spotX) c) {
		Game.Reset();
		Enter(c.scene, c.at, (reg, scene) => {
			(player = reg.players[0].GetComponent<BotCtrl>()).moveAxis = "X";
			chaser = (Meska)Game.Obj("Chaser", c.at + new Vector3(8, 0, 0)).AddComponent(c.chaser);
			(key = Game.Obj("Key", c.at + new Vector3(2, 1, 0))).AddComponent<InventoryItem>();
			wake = Game.Obj("WakeUp");
			// The scene field takes the lowercased chaser type name: meska, bebras or benas.
			c.scene.GetField(c.chaser.Name.ToLower()).SetValue(scene, chaser.gameObject);
			c.scene.GetField("keyPart").SetValue(scene, key);
			if (c.chaser == typeof(Meska)) wake.AddComponent<Action_Miskas_Bear_WakeUp_10>().target = chaser.gameObject;
			if (c.chaser == typeof(Benas)) wake.AddComponent<BenasWakeUp>().target = chaser.transform;
			if (c.chaser == typeof(Bebras)) {
				// In Pelke the wake-up sits on the key and starts inactive; the floor action gets
				// the key so it can wake it.
				BebrasWakeUp b = key.AddComponent<BebrasWakeUp>();
				b.target = chaser.transform;
				b.active = false;
				wake.AddComponent<Action_PelkeFloor>().keyPart = key;
			}
		});
	}

	[Fact]
	public void CaughtAndReset () {
		foreach (var c in Chases) {
			Chase(c);
			Vector3 keyStart = key.transform.position, chaserStart = chaser.transform.position;
			// Five seconds lets the opening fade end before the chase starts.
			Host.Seconds(5f);
			// The pickup is triggered by sending the message straight to the key with the player's
			// collider, without the physics having to touch it.
			key.SendMessage("OnTriggerEnter", player.collider);
			Assert.True(player.GetComponent<Inventory>().ItemExists(key));
			if (wake.GetComponent<BenasWakeUp>()) wake.SendMessage("OnTriggerEnter", player.collider);
			else wake.GetComponent<BaseAction>().ExecuteCommand("Execute");
			// The chaser must catch the player within 3 s, leaving it dizzy, with the chaser at
			// most about 1 m away.
			Assert.True(Until(() => player.isDizzy, 3f));
			Assert.InRange(Vector3.Distance(chaser.transform.position, player.transform.position), 0f, 1.01f);
			// A catch fades to black within 6 s; one more frame lets the reset apply at full
			// black.
			Assert.True(Until(() => ScreenFade.CurrentAlpha == 1f, 6f));
			Host.Frame();
			// The reset clears dizziness and takes the key out of the inventory.
			Assert.False(player.isDizzy || player.GetComponent<Inventory>().ItemExists(key));
			Assert.Equal(chaserStart, chaser.transform.position);
			// The chaser and key go back to where they started; in Pelke the key is expected 3
			// lower. The player is put at spotX and keeps its z.
			Assert.Equal(keyStart + (c.chaser == typeof(Bebras) ? new Vector3(0, -3, 0) : Vector3.zero), key.transform.position);
			Assert.Equal(c.spotX, player.transform.position.x, 3);
			Assert.Equal(c.at.z, player.transform.position.z, 3);
			// After the reset, the screen fades back in within 2.1 s.
			Assert.True(Until(() => ScreenFade.CurrentAlpha == 0f, 2.1f));
			Assert.Empty(Host.errors);
		}
	}

	// The opening fade's end leaves the level alone: a key picked up meanwhile stays in the inventory.
	[Fact]
	public void OpeningFadeLeavesTheLevelAlone () {
		foreach (var c in Chases) {
			Chase(c);
			// The key is picked up 1 s in, while the opening fade is still running; the next 2 s
			// cross its end.
			Host.Seconds(1f);
			key.SendMessage("OnTriggerEnter", player.collider);
			Host.Seconds(2f);
			Assert.True(player.GetComponent<Inventory>().ItemExists(key));
		}
	}

	[Fact]
	public void Hud () {
		Enter(typeof(MiskasScene));
		Host.Frame();
		Assert.Equal(new Vector3(0.75f, 0.75f, 1f), hud.leftB.transform.localScale);  // 720 high
		Assert.False(hud.optionsPanel.active || hud.settingsPanel.active || hud.loadingLabel.active);
		Tap("Pause");
		Host.Frame();
		Assert.True(hud.optionsPanel.active && hud.buyB.active && hud.ribbon.active);  // unbought, early level
		Assert.False(hud.leftB.active || hud.pauseB.active);
		// With billing unsupported, Buy sends no request; once Registry.isBillingSupported is set,
		// it asks to purchase full_version.
		Tap("Buy");
		Assert.Null(GoogleIAB.lastRequest);
		Registry.isBillingSupported = true;
		Tap("Buy");
		Assert.Equal("purchaseProduct full_version", GoogleIAB.lastRequest);
		Tap("Settings");
		Assert.True(hud.settingsPanel.active && !hud.optionsPanel.active);
		// Each tap turns off one setting: audio, on-screen controls and quality.
		Tap("Audio"); Tap("Controls"); Tap("LowQ");
		Assert.True(AudioListener.pause && hud.audioOff.active && hud.controlsOff.active && hud.qualityOn.transform.localPosition.x == -262f);
		Tap("Back");
		Assert.True(hud.optionsPanel.active && !hud.settingsPanel.active);
		// Each pref is read with a default of 1, so a sum of 0 proves that all three were written
		// as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("audioOn", 1) + PlayerPrefs.GetInt("showControls", 1) + PlayerPrefs.GetInt("currentQuality", 1));
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Tap("Continue");
		Host.Frame();
		Assert.True(hud.pauseB.active && !hud.optionsPanel.active && !hud.leftB.active && Registry.nupirkta == "ne");  // controls off
		Leave(() => Tap("Menu"), "menu");
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ClockAndScoreLabel () {
		// The ten extra coins make the score label's total 10.
		Enter(typeof(MiestasScene), default(Vector3), (reg, scene) => { for (int i = 0; i < 10; i++) Game.Obj("Coin").AddComponent<Coin>(); });
		// Half of 10 is 5, so a score of 4 is below the mark and is shown wrapped in the colour
		// tag, while 5 is shown plain.
		Registry.achievementScorePercentage = 0.5f;
		Registry.score = 4;
		Host.Frame();
		Assert.Equal("01:59 [FFFFFF]4[-]/10", Text(hud.timeLabel) + " " + Text(hud.scoreLabel));
		Registry.score = 5;
		// While introIsPlaying is set the clock stands still: 50 s later it still reads 01:59.
		Registry.introIsPlaying = true;
		Host.Seconds(50f);
		Assert.Equal("01:59 5/10", Text(hud.timeLabel) + " " + Text(hud.scoreLabel));
		Registry.introIsPlaying = false;
		// Another 119.5 s of running brings the clock to 00:00 and sets timeBonus; half a second
		// later timeBonus is clear again.
		Host.Seconds(119.5f);
		Assert.True(Text(hud.timeLabel) == "00:00" && Registry.timeBonus);
		Host.Seconds(0.5f);
		Assert.False(Registry.timeBonus);
	}

	// Skip in Sachta and Sapnas drops the intro (started by Action_Start_Intro) and enables the level camera.
	[Fact]
	public void SkipDropsIntroAndEnablesCamera () {
		foreach (Type type in new[] { typeof(SachtaScene), typeof(SapnasScene) }) {
			Game.Reset();
			GameObject intro = null; Camera cam = null; BaseAction start = null;
			Enter(type, default(Vector3), (reg, scene) => {
				type.GetField("intro").SetValue(scene, intro = Game.Obj("Intro"));
				cam = Game.Obj("Cam").AddComponent<Camera>();
				cam.enabled = false;
				type.GetField("cam").SetValue(scene, cam.gameObject);
				start = Game.Obj("StartIntro").AddComponent<Action_Start_Intro>();
				// The HUD starts hidden, as during an intro.
				hud.hide = true;
			});
			Host.Frame();
			start.ExecuteCommand("Execute");
			Host.Frames(2);  // the HUD shows Skip the frame after
			Assert.True(Registry.introIsPlaying);
			Tap("Skip");
			// !intro uses Unity's overloaded bool test, which is false for a destroyed object, so
			// this checks that the intro object was destroyed.
			Assert.True(!Registry.introIsPlaying && !intro && cam.enabled);
			Assert.Empty(Host.errors);
		}
	}

	// Three characters, the level's saved slots, the debug keys.
	Registry Slots<T> () where T : PlayerPositions {
		Registry r = null;
		// PlayerPosInSachta goes with SachtaScene, and any other slot type with SapnasScene.
		Enter(typeof(T) == typeof(PlayerPosInSachta) ? typeof(SachtaScene) : typeof(SapnasScene), default(Vector3), (reg, scene) => {
			reg.positions = reg.gameObject.AddComponent<T>();
			// Three characters: the level's own player first, then two more at the origin.
			reg.players = new[] { reg.players[0], Game.Player(default(Vector3)).gameObject, Game.Player(default(Vector3)).gameObject };
			Game.Obj("SceneInput").AddComponent<SceneInput>();
			r = reg;
		});
		// One frame, so start-up has run before the keys are pressed.
		Host.Frame();
		return r;
	}

	[Fact]
	public void DebugKeys () {
		Registry reg = Slots<PlayerPosInSachta>();
		// Keypad3 moves the player to slot 3's saved x position.
		Key(KeyCode.Keypad3);
		Assert.Equal(65.07597f, Registry.player.transform.position.x, 3);
		// G prints the current position as a line of C# for the slot table; Game.Log captures that
		// output.
		Assert.Contains("playerData[index].Add (\"position\", new Vector3 (65.07597f", Game.Log(() => Key(KeyCode.G)));
		// Alpha2 makes players[1] the only active character, and the player reference and the
		// camera target follow it.
		Key(KeyCode.Alpha2);
		Assert.True(reg.players[1].active && !reg.players[0].active && !reg.players[2].active && Registry.active_player_id == 1);
		Assert.Same(reg.players[1], Registry.player);
		Assert.Same(reg.players[1], Camera.main.GetComponent<CameraController>().target);
		// Keypad0 sends the new character to slot 0's saved position.
		Key(KeyCode.Keypad0);
		Assert.Equal((Vector3)Registry.playerData[0]["position"], reg.players[1].transform.position);
		Assert.Empty(Host.errors);
	}

	// Keypad - and + wrap round the slots; a new character takes the place and facing of the one it replaces.
	[Fact]
	public void KeypadWrapsAndChangePlayerKeepsPlace () {
		Registry reg = Slots<PlayerPosInSapnas>();
		// Minus from slot 0 wraps to the last slot, and plus from there wraps back to slot 0,
		// which holds the origin.
		Key(KeyCode.KeypadMinus);
		Assert.Equal(Registry.playerData.Count - 1, Registry.activeSavePos);
		Assert.Equal((Vector3)Registry.playerData[Registry.activeSavePos]["position"], Registry.player.transform.position);
		Key(KeyCode.KeypadPlus);
		Assert.True(Registry.activeSavePos == 0 && Registry.player.transform.position == Vector3.zero);
		// Keypad8 loads slot 8; the checks expect it to leave the player facing back (fw false) on
		// the X axis, and the new character to keep that place, facing and axis.
		Key(KeyCode.Keypad8);
		BotCtrl from = Registry.player.GetComponent<BotCtrl>();
		Key(KeyCode.Alpha3);
		BotCtrl to = Registry.player.GetComponent<BotCtrl>();
		Assert.Same(reg.players[2], to.gameObject);
		Assert.Equal(from.transform.position, to.transform.position);
		Assert.True(to.transform.eulerAngles == from.transform.eulerAngles && !to.fw && to.moveAxis == "X");
	}

	[Fact]
	public void HrotorgBossAndFinale () {
		HrothorgCtrl boss = null; GameObject intro = null; Action_HrotorgSound_01 sound = null; ChangeCamera cam = null;
		Enter(typeof(HrotorgScene), default(Vector3), (reg, scene) => {
			HrotorgScene h = (HrotorgScene)scene;
			h.hrothorg = (boss = Game.Obj("Hrothorg", new Vector3(10, 0, 0)).AddComponent<HrothorgCtrl>()).gameObject;
			h.intro = intro = Game.Obj("Intro");
			intro.SetActive(false);
			h.cam = (cam = Game.Obj("CutsceneCam").AddComponent<ChangeCamera>()).gameObject;
			hud.hide = true;
			sound = Game.Obj("Finale").AddComponent<Action_HrotorgSound_01>();
			(sound.soundBgFx = Game.Obj("BgFx")).AddComponent<AudioSource>();
			(sound.soundBgMusic = Game.Obj("Music")).AddComponent<AudioSource>();
		});
		// After 3 s the boss is expected to be inactive, moved from x 10 to x 15, with deltaX 15.
		Host.Seconds(3f);
		Assert.True(!boss.gameObject.active && boss.transform.position.x == 15f && boss.deltaX == 15f);
		// The intro starts by message to the scene object, and the finale sound action runs.
		Registry.scene.SendMessage("ShowIntro");
		sound.ExecuteCommand("Execute");
		Host.Frame();
		Assert.True(intro.active && Registry.introIsPlaying);
		// Only the effects play at first; the music starts later.
		Assert.True(sound.soundBgFx.audio.isPlaying && !sound.soundBgMusic.audio.isPlaying);
		string clock = Text(hud.timeLabel);
		Host.Seconds(3.5f);
		// The clock stands still through the intro, and after 3.5 s the music plays and Skip is
		// shown.
		Assert.True(clock == Text(hud.timeLabel) && sound.soundBgMusic.audio.isPlaying && hud.skipB.active);
		// Skip during the finale leaves for the menu.
		Leave(() => Tap("Skip"), "menu");
		Assert.Empty(Host.errors);
	}
}
