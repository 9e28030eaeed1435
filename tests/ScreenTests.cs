using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The screens (level select, player select, purchase), the billing answers and the saves.
public class ScreenTests {
	public ScreenTests () { Game.Reset(); }

	// ---- the screens, built as their scenes would hold them ----

	static GameObject[] Row (string name, int count) {
		return Enumerable.Range(0, count).Select(i => Game.Obj(name + i, new Vector3(i * 4, 0, 0))).ToArray();
	}

	static void Button (string name) {
		GameObject go = Game.Obj(name + "Button");
		go.AddComponent<BoxCollider>();
		VCButtonWithBehaviours b = go.AddComponent<VCButtonWithBehaviours>();
		b.vcName = name;
		b.upStateObject = Game.Obj("up");
		b.pressedStateObject = Game.Obj("pressed");
	}

	static GameObject Gallery (int thumbnails) {
		GameObject go = Game.Obj("Gallery" + thumbnails);
		go.AddComponent<UniflowGallery>().photoList.AddRange(Row("Thumb", thumbnails));
		return go;
	}

	static MenuScene Menu () {
		MenuScene m = null;
		Game.Scene(() => {
			m = Game.Obj("MenuScene").AddComponent<MenuScene>();
			m.gallery_demo = Gallery(4);
			m.gallery_full = Gallery(10);
			m.lockIcon = Game.Obj("Lock");
			m.loadingLabel = Game.Obj("Loading");
			m.stars = Row("Star", 3);
			m.players = Row("Preview", 3);
			for (int i = 0; i < 11; i++) m.scenes[i] = "level" + i;
			Button("Play");
			Button("Choose");
			Game.Obj("MenuGUI2").AddComponent<MenuGUI2>();
		});
		Host.Frame();
		return m;
	}

	static GameObject Listener () { return Game.Obj("Billing").AddComponent<GooIABEventListener>().gameObject; }

	// ---- input ----

	static void Tap (string button) {
		VCButtonBase b = VCButtonBase.GetInstance(button);
		b.Press(); Host.Frame();
		b.Release(); Host.Frame();
	}

	static void Key (KeyCode key) { Host.Press(key); Host.Frame(); Host.Release(key); }

	static int Thumbnail (MenuScene m) { return m.gallery.GetComponent<UniflowGallery>().selectedThumbnail; }

	static int StarShown (MenuScene m) { return System.Array.FindIndex(m.stars, s => s.activeInHierarchy); }

	// ---- jobs ----

	[Fact]
	public void LevelSelect () {
		PlayerPrefs.SetInt("levelLocked1", 1);
		PlayerPrefs.SetInt("levelStars1", 2);
		PlayerPrefs.SetInt("active_player_id", 2);
		MenuScene m = Menu();
		Assert.Equal(Registry.MIESTAS_INDEX, Registry.sceneIndex);
		Assert.Same(m.gallery_demo, m.gallery);
		Assert.False(m.gallery_full.activeInHierarchy);
		Assert.Equal(new[] { false, false, true }, m.players.Select(p => p.activeInHierarchy));
		Key(KeyCode.RightArrow);
		Assert.Equal(1, Thumbnail(m));
		Assert.Equal(-1, StarShown(m));
		Host.Seconds(0.3f);
		Assert.Equal(1, StarShown(m));
		Assert.False(m.lockIcon.activeInHierarchy);
		Tap("Play");
		Host.Seconds(1f);
		Assert.Equal("level1", Application.loadedLevelName);
		Assert.Equal(1, Registry.sceneIndex);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PlayerSelect () {
		GameObject cam = null;
		Game.Scene(() => {
			GameObject[] chars = Row("Character", 3);
			cam = Game.Obj("Main Camera", new Vector3(0, 1, -6), "MainCamera");
			cam.AddComponent<Camera>();
			cam.AddComponent<Swap>().objects = chars;
			Game.Obj("PlayerScene").AddComponent<PlayerScene>().players = chars;
			Listener();
			foreach (string b in new[] { "Next", "Prev", "Choose" }) Button(b);
		});
		Assert.Equal("init", GoogleIAB.lastRequest);
		Host.Frame();
		Tap("Next"); Tap("Next"); Key(KeyCode.LeftArrow);
		Host.Seconds(1f);
		Assert.Equal(1, cam.GetComponent<Swap>().curObjNum);
		Assert.Equal(4f, cam.transform.position.x, 3);
		Key(KeyCode.Return);
		Assert.Equal(1, Registry.active_player_id);
		Host.Seconds(1f);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal("ne", Registry.nupirkta);
		Assert.Empty(Host.errors);
	}
}
