/*
 * Drives the level select, player select and purchase screens through built scenes, taps, key
 * presses and simulated time, and checks what they show, which level they load and what they save.
 * The helpers build each screen's objects inside Game.Scene and run one Host.Frame before
 * returning. Restart copies the PlayerPrefs store out by reflection, resets everything and writes
 * it back, so a test can show that saves outlive a run while statics do not. Billing is driven by
 * raising GoogleIABManager events directly and reading GoogleIAB.lastRequest.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The screens (level select, player select, purchase), the billing answers and the saves.
public class ScreenTests {
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from a fresh Game.Reset, and
	/// the static menu is reassigned by whichever test calls Menu.
	/// </summary>
	public ScreenTests () { Game.Reset(); }

	// ---- the screens, built as their scenes would hold them ----

	static GameObject[] Row (string name, int count) {
		// Item i sits at x = 4i, so PlayerSelect's expected camera x of 4 is the position of
		// Character1.
		return Enumerable.Range(0, count).Select(i => Game.Obj(name + i, new Vector3(i * 4, 0, 0))).ToArray();
	}

	static void Button (string name) {
		// The object takes a Button suffix, but Tap finds the button by the bare vcName set below.
		GameObject go = Game.Obj(name + "Button");
		go.AddComponent<BoxCollider>();
		VCButtonWithBehaviours b = go.AddComponent<VCButtonWithBehaviours>();
		b.vcName = name;
		b.upStateObject = Game.Obj("up");
		b.pressedStateObject = Game.Obj("pressed");
	}

	static GameObject Gallery (int thumbnails) {
		GameObject go = Game.Obj("Gallery" + thumbnails);
		// The count tells the galleries apart: the menu's demo gallery gets 4 thumbnails and the
		// full one 10.
		go.AddComponent<UniflowGallery>().photoList.AddRange(Row("Thumb", thumbnails));
		return go;
	}

	static MenuScene Menu () {
		// MenuObjects stores the new MenuScene in the static menu, so each call replaces the one a
		// previous call returned.
		Game.Scene(MenuObjects);
		Host.Frame();
		return menu;
	}

	// The level select as the "menu" scene holds it (also the scene builder's answer to LoadLevel("menu")).
	static MenuScene menu;
	static void MenuObjects () {
		MenuScene m = menu = Game.Obj("MenuScene").AddComponent<MenuScene>();
		m.gallery_demo = Gallery(4);
		m.gallery_full = Gallery(10);
		m.lockIcon = Game.Obj("Lock");
		m.loadingLabel = Game.Obj("Loading");
		m.stars = Row("Star", 3);
		m.players = Row("Preview", 3);
		// These names are what LoadLevel receives; in the demo gallery thumbnail 1 loads level1,
		// while FullGalleryThumbnailToLevel expects full-gallery thumbnail 3 to load level4.
		for (int i = 0; i < 11; i++) m.scenes[i] = "level" + i;
		Button("Play");
		Button("Choose");
		// Hosts the Reset button that Saves checks for.
		Game.Obj("MenuGUI2").AddComponent<MenuGUI2>();
	}

	static ReklamaScene Reklama () {
		ReklamaScene r = null;
		Game.Scene(() => {
			r = Game.Obj("ReklamaScene").AddComponent<ReklamaScene>();
			// Both sounds start playing at known volumes (0.8 and 0.5) so PurchaseScreen can watch
			// them fall.
			r.soundBgFx = Sound(0.8f);
			r.soundBgMusic = Sound(0.5f);
			r.loadingLabel = Game.Obj("Loading");
			Listener();
			foreach (string b in new[] { "Close", "Buy", "BuyFull" }) Button(b);
		});
		Host.Frame();
		return r;
	}

	static GameObject Sound (float volume) {
		AudioSource a = Game.Obj("Sound").AddComponent<AudioSource>();
		a.volume = volume;
		a.Play();
		return a.gameObject;
	}

	static GameObject Listener () { return Game.Obj("Billing").AddComponent<GooIABEventListener>().gameObject; }

	// A new run of the program on the same device: every static back at launch, the saves kept.
	static void Restart () {
		// The copy is taken before Game.Reset because the entries are written back into this same
		// dictionary object afterwards.
		var prefs = (Dictionary<string, object>)typeof(PlayerPrefs).GetField("values", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		var kept = new Dictionary<string, object>(prefs);
		Game.Reset();
		foreach (var kv in kept) prefs[kv.Key] = kv.Value;
	}

	// ---- input ----

	static void Tap (string button) {
		VCButtonBase b = VCButtonBase.GetInstance(button);
		// Press and release each get their own frame, so the button sees them in separate frames.
		b.Press(); Host.Frame();
		b.Release(); Host.Frame();
	}

	/// <summary>
	/// No frame runs after the release; the next frame the test runs is the first without the key.
	/// </summary>
	static void Key (KeyCode key) { Host.Press(key); Host.Frame(); Host.Release(key); }

	static int Thumbnail (MenuScene m) { return m.gallery.GetComponent<UniflowGallery>().selectedThumbnail; }

	/// <summary>
	/// Gives -1 when no star is shown; with 2 stars saved LevelSelect expects index 1, and with 3
	/// StarForCount expects 2, so index = count - 1.
	/// </summary>
	static int StarShown (MenuScene m) { return System.Array.FindIndex(m.stars, s => s.activeInHierarchy); }

	// ---- what the screens do ----

	[Fact]
	public void LevelSelect () {
		// Without this key, LockedLevelAndDebugSwitch shows level 1 behind the lock icon; the 1
		// here is what lets it be played.
		PlayerPrefs.SetInt("levelLocked1", 1);
		PlayerPrefs.SetInt("levelStars1", 2);
		Registry.active_player_id = 2;
		MenuScene m = Menu();
		Assert.Equal(Registry.MIESTAS_INDEX, Registry.sceneIndex);
		Assert.Same(m.gallery_demo, m.gallery);
		Assert.False(m.gallery_full.activeInHierarchy);
		Assert.Equal(new[] { false, false, true }, m.players.Select(p => p.activeInHierarchy));
		Key(KeyCode.RightArrow);
		Assert.Equal(1, Thumbnail(m));
		// The star for the new thumbnail appears only after a delay: none right after the key,
		// index 1 for two stars 0.3 s later.
		Assert.Equal(-1, StarShown(m));
		Host.Seconds(0.3f);
		Assert.Equal(1, StarShown(m));
		Assert.False(m.lockIcon.activeInHierarchy);
		Tap("Play");
		// Play has already started the load, so this C press is ignored;
		// StartedFadeOutIgnoresSecondPress presses C first and gets menu02 instead.
		Key(KeyCode.C);
		Host.Seconds(1f);
		Assert.Equal("level1", Application.loadedLevelName);
		Assert.Equal(1, Registry.sceneIndex);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PlayerSelect () {
		// A former run left its saves, with player 2 chosen then.
		Registry.sceneIndex = Registry.SACHTA_INDEX;
		Registry.active_player_id = 2;
		Menu();
		Restart();
		// When the player select loads menu later, the host rebuilds it with MenuObjects, so menu
		// refers to the new level select.
		Host.sceneBuilder = level => MenuObjects();
		GameObject cam = null;
		Game.Scene(() => {
			GameObject[] chars = Row("Character", 3);
			cam = Game.Obj("Main Camera", new Vector3(0, 1, -6), "MainCamera");
			cam.AddComponent<Camera>();
			cam.AddComponent<Swap>().objects = chars;
			Listener();
			Game.Obj("PlayerScene").AddComponent<PlayerScene>().players = chars;
			foreach (string b in new[] { "Next", "Prev", "Choose" }) Button(b);
		});
		Assert.True(Registry.isBillingSupported);  // init answered
		// A billing-supported answer is followed by an inventory query for full_version.
		Assert.Equal("queryInventory full_version", GoogleIAB.lastRequest);
		Host.Frame();
		// Two Next taps and one Left arrow are expected to leave Swap on character 1, with the
		// camera reaching x = 4 within a second.
		Tap("Next"); Tap("Next"); Key(KeyCode.LeftArrow);
		Host.Seconds(1f);
		Assert.Equal(1, cam.GetComponent<Swap>().curObjNum);
		Assert.Equal(4f, cam.transform.position.x, 3);
		Key(KeyCode.Return);
		// The choice is stored at once, while the menu loads only after the following second.
		Assert.Equal(1, Registry.active_player_id);
		Host.Seconds(1f);
		Assert.Equal("menu", Application.loadedLevelName);
		// No inventory answer was raised, so the bought flag stays "ne".
		Assert.Equal("ne", Registry.nupirkta);
		Host.Frame();
		Assert.True(menu.players[1].activeInHierarchy);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PurchaseScreen () {
		ReklamaScene r = Reklama();
		AudioSource fx = r.soundBgFx.audio, music = r.soundBgMusic.audio;
		Tap("Buy");
		Assert.Null(GoogleIAB.lastRequest);
		Key(KeyCode.Q);
		Host.Seconds(0.5f);
		// Q starts leaving the screen: after 0.5 s the music has fallen from 0.5 into 0.2–0.3, and
		// by 1.1 s the effects from 0.8 to at most 0.2, with menu loaded.
		Assert.InRange(music.volume, 0.2f, 0.3f);
		Host.Seconds(0.6f);
		Assert.InRange(fx.volume, 0f, 0.2f);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal("ne", Registry.nupirkta);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BillingAnswers () {
		Game.Scene(() => Listener());
		GoogleIABManager.RaiseBillingNotSupported("none");
		Assert.False(Registry.isBillingSupported);
		GoogleIABManager.RaiseBillingSupported();
		Assert.True(Registry.isBillingSupported);
		Assert.Equal("queryInventory full_version", GoogleIAB.lastRequest);
		Assert.Equal("ne", Registry.nupirkta);
		// An inventory holding full_version is what sets the flag to "taip".
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase> { new GooglePurchase { productId = "full_version" } }, new List<GoogleSkuInfo>());
		Assert.Equal("taip", Registry.nupirkta);
		GoogleIAB.lastRequest = null;
		// Once bought, another supported answer sends no new query.
		GoogleIABManager.RaiseBillingSupported();
		Assert.Null(GoogleIAB.lastRequest);
		// Buying also saves the receipt under pirkimoIndeksas, which is what a later run reads
		// back.
		Assert.Equal(SaveManager.PIRKIMO_KVITAS, PlayerPrefs.GetString(SaveManager.pirkimoIndeksas));
		Game.Reset();
		Game.Scene(() => Listener());
		// On a fresh listener, a purchase success sets the flag at once and one frame later loads
		// menu.
		GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = "full_version" });
		Assert.Equal("taip", Registry.nupirkta);
		Host.Frame();
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void Saves () {
		Registry.sceneIndex = Registry.SACHTA_INDEX;
		Registry.levelStars[1] = 3;
		Registry.levelLocked[2] = 1;
		Registry.audioOn = false;
		Menu();
		Restart();
		Menu();
		Assert.Equal(3, Registry.levelStars[1]);
		Assert.Equal(1, Registry.levelLocked[2]);
		Assert.False(Registry.audioOn);
		// The Reset button stays hidden until Registry.bandymai is set as below.
		Assert.DoesNotContain("Reset", Host.guiTexts);
		Registry.bandymai = "Vector3.one";
		Host.Click("Reset");
		Host.Frame();
		Restart();
		SaveManager.LoadData();
		// After Reset only level 0 stays unlocked and every star count is back to 0.
		Assert.Equal(new[] { 1, 0, 0 }, Registry.levelLocked.Take(3));
		Assert.All(Registry.levelStars, s => Assert.Equal(0, s));
		Assert.Empty(Host.errors);
	}

	// ---- the rules they rest on ----

	[Fact]
	public void LockedLevelAndDebugSwitch () {
		MenuScene m = Menu();
		Key(KeyCode.RightArrow);
		Host.Seconds(0.3f);
		// With no levelLocked1 save, thumbnail 1 shows the lock, and neither Return nor Play loads
		// anything, leaving the level name empty.
		Assert.True(m.lockIcon.activeInHierarchy);
		Key(KeyCode.Return);
		Tap("Play");
		Host.Seconds(1f);
		Assert.Equal("", Application.loadedLevelName);
		Registry.bandymai = "Vector3.one";
		// With Registry.bandymai set as above, Return loads the locked level.
		Key(KeyCode.Return);
		Host.Seconds(1f);
		Assert.Equal("level1", Application.loadedLevelName);
	}

	[Fact]
	public void FullGalleryThumbnailToLevel () {
		// A saved receipt alone makes the menu choose the full gallery.
		PlayerPrefs.SetString(SaveManager.pirkimoIndeksas, SaveManager.PIRKIMO_KVITAS);
		PlayerPrefs.SetInt("levelStars2", 1);
		MenuScene m = Menu();
		Assert.Same(m.gallery_full, m.gallery);
		for (int i = 0; i < 3; i++) Key(KeyCode.RightArrow);
		Host.Seconds(0.3f);
		Assert.False(m.lockIcon.activeInHierarchy);
		Tap("Play");
		Host.Seconds(1f);
		Assert.Equal("level4", Application.loadedLevelName);
		// Coming back to the menu keeps thumbnail 3 selected.
		Assert.Equal(3, Thumbnail(Menu()));
	}

	[Fact]
	public void StarForCount () {
		PlayerPrefs.SetInt("levelStars0", 3);
		MenuScene m = Menu();
		Assert.Equal(2, StarShown(m));
		Key(KeyCode.RightArrow);
		Host.Seconds(0.3f);
		// Level 1 has no stars saved, so no star is shown.
		Assert.Equal(-1, StarShown(m));
	}

	[Fact]
	public void PurchaseOnlyWhereSupportedAndStillUnbought () {
		Reklama();
		Tap("BuyFull");
		// BuyFull sends nothing until billing is reported supported; after that both BuyFull and
		// Return request full_version.
		Assert.Null(GoogleIAB.lastRequest);
		GoogleIABManager.RaiseBillingSupported();
		Tap("BuyFull");
		Assert.Equal("purchaseProduct full_version", GoogleIAB.lastRequest);
		GoogleIAB.lastRequest = null;
		Key(KeyCode.Return);
		Assert.Equal("purchaseProduct full_version", GoogleIAB.lastRequest);
		Host.Seconds(1f);
		Restart();
		SaveManager.LoadData();
		// A purchase request with no success answer saves nothing as bought.
		Assert.Equal("ne", Registry.nupirkta);
	}

	[Fact]
	public void ReceiptAloneMakesBought () {
		Registry.nupirkta = "taip";
		SaveManager.SaveData();
		Restart();
		MenuScene m = Menu();
		// A saved "taip" flag is not enough: the flag is decided again from the receipt, and a
		// receipt of "taip" is rejected too; only PIRKIMO_KVITAS counts.
		Assert.Equal("ne", Registry.nupirkta);
		Assert.Same(m.gallery_demo, m.gallery);
		PlayerPrefs.SetString(SaveManager.pirkimoIndeksas, "taip");
		Restart();
		SaveManager.LoadData();
		Assert.Equal("ne", Registry.nupirkta);
		PlayerPrefs.SetString(SaveManager.pirkimoIndeksas, SaveManager.PIRKIMO_KVITAS);
		Restart();
		m = Menu();
		Assert.Equal("taip", Registry.nupirkta);
		Assert.Same(m.gallery_full, m.gallery);
	}

	[Fact]
	public void StartedFadeOutIgnoresSecondPress () {
		PlayerPrefs.SetInt("levelLocked1", 1);
		Menu();
		Key(KeyCode.RightArrow);
		Host.Seconds(0.3f);
		Key(KeyCode.C);
		Tap("Play");
		Key(KeyCode.Return);
		Host.Seconds(1f);
		// C came first, so menu02 loads and sceneIndex stays at MIESTAS_INDEX; the later Play and
		// Return change neither.
		Assert.Equal("menu02", Application.loadedLevelName);
		Assert.Equal(Registry.MIESTAS_INDEX, Registry.sceneIndex);
	}
}
