/*
 * Checks the smaller scripts (menu buttons, level loaders, player choice and the code profiler) by
 * building each alone in a scene and reading what it prints, draws and loads. Make builds the
 * scene and runs one frame; Run and Report wrap frames in Game.Log so printed output, level loads
 * included, can be searched. Report runs real frames with sleeps because the profiler reports on
 * wall-clock windows.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

public class ToolTests {
	/// <summary>
	/// A new instance per test means each test starts from Game.Reset.
	/// </summary>
	public ToolTests () { Game.Reset(); }

	// A scene holding one script; set runs before Awake, as the Inspector's values do.
	static T Make<T> (Action<T> set = null) where T : Component {
		T c = null;
		Game.Scene(() => { c = Game.Obj(typeof(T).Name).AddComponent<T>(); if (set != null) set(c); });
		Host.Frame();
		return c;
	}
	// What one frame after the action prints; the host logs each level load as "[host] LoadLevel name".
	static string Run (Action act = null) { return Game.Log(() => { if (act != null) act(); Host.Frame(); }); }
	// Frames in real time until the profiler's first 5 s window has closed.
	static string Report (Action eachFrame) {
		// Each frame is followed by a 20 ms sleep, so at most about 275 frames run in the 5.5 s;
		// ProfilerRules relies on this for its average of at least 15 ms.
		return Game.Log(() => { for (Stopwatch w = Stopwatch.StartNew(); w.ElapsedMilliseconds < 5500; Thread.Sleep(20)) { eachFrame(); Host.Frame(); } });
	}

	[Fact]
	public void MenuGUI () {
		// Every public field MenuGUI declares is blanked first, so only the two names set here
		// should draw buttons.
		Make<MenuGUI>(m => { foreach (FieldInfo f in typeof(MenuGUI).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) f.SetValue(m, ""); m.Scene2 = "Pelke"; m.Scene5 = "Miskas"; });
		Assert.Equal(new[] { "Pelke", "Miskas" }, Host.guiTexts);
		Assert.Contains("LoadLevel Miskas", Run(() => Host.Click("Miskas")));
	}

	[Fact]
	public void MenuGUI2Reset () {
		Make<MenuGUI2>();
		Assert.Empty(Host.guiTexts);
		Registry.bandymai = "Vector3.one";
		Registry.levelLocked[4] = 1;
		Registry.levelStars[0] = 3;
		Host.Frame();
		// The Reset button appears only once bandymai is set.
		Assert.Equal(new[] { "Reset" }, Host.guiTexts);
		Assert.Contains("Reset > ", Run(() => Host.Click("Reset")));
		// The default of 9 shows each key was written; Reset saves 0 for locks and stars but keeps
		// MIESTAS_INDEX unlocked at 1.
		Assert.Equal(0, PlayerPrefs.GetInt("levelLocked4", 9));
		Assert.Equal(0, PlayerPrefs.GetInt("levelStars0", 9));
		Assert.Equal(1, PlayerPrefs.GetInt("levelLocked" + Registry.MIESTAS_INDEX, 9));
	}

	[Fact]
	public void LogicGlobal () {
		// Each level load rebuilds the same three scripts, and two of them draw the same key hint.
		Host.sceneBuilder = level => { GameObject g = Game.Obj("Logic"); g.AddComponent<LogicGlobal>(); g.AddComponent<LogicLamp>(); g.AddComponent<LogicSimpleRopes>(); };
		Game.Scene(() => Host.sceneBuilder(""));
		Host.Frame();
		Assert.Equal(2, Host.guiTexts.FindAll(t => t == "Press 1-4 to select different sample scenes").Count);
		Assert.Contains("Lamp rope physics test (procedural rope linked to a dynamic object)", Host.guiTexts);
		Assert.Contains("Simple persistent rope test (procedural rope and linkedobjects rope)", Host.guiTexts);
		// Alpha1 + i is expected to load level i, so keys 4 down to 1 load levels 3 down to 0.
		for (int i = 3; i >= 0; i--) {
			Host.Press(KeyCode.Alpha1 + i);
			Assert.Contains("LoadLevel " + i, Run());
			Host.Release(KeyCode.Alpha1 + i);
		}
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void LoadMenuOnClick () {
		// Both a mouse click and Return load menu.
		Assert.Contains("LoadLevel menu", Run(() => Make<LoadMenuOnClick>().SendMessage("OnMouseDown")));
		Make<LoadMenuOnClick>();
		Assert.Contains("LoadLevel menu", Run(() => Host.Press(KeyCode.Return)));
	}

	[Fact]
	public void SelectPlayer () {
		Assert.Contains("Hi, i'm Player from -> SelectPlayer", Game.Log(() => Make<SelectPlayer>(p => p.id = 2)));
		Assert.Contains("LoadLevel menu", Run(() => Host.Press(KeyCode.Return)));
		Assert.Equal(2, Registry.active_player_id);
		Assert.Contains("LoadLevel menu", Run(() => Make<SelectPlayer>(p => p.id = 1).SendMessage("OnMouseDown")));
		Assert.Equal(1, Registry.active_player_id);
	}

	[Fact]
	public void SceneLoader () {
		FieldInfo on = typeof(SceneLoader).GetField("_activate", BindingFlags.NonPublic | BindingFlags.Instance);
		// Setting _activate before Awake loads the scene at once; without it nothing loads until
		// activate is set, which with scene at its default loads menu.
		Assert.Contains("LoadLevel Pelke", Game.Log(() => Make<SceneLoader>(s => { on.SetValue(s, true); s.scene = "Pelke"; })));
		SceneLoader loader = null;
		Assert.DoesNotContain("LoadLevel", Game.Log(() => loader = Make<SceneLoader>()));
		Assert.Contains("LoadLevel menu", Run(() => loader.activate = true));
	}

	[Fact]
	public void SceneLoaderSetFalseLoadsNothing () {
		SceneLoader loader = Make<SceneLoader>();
		// Setting activate to false loads nothing.
		Assert.DoesNotContain("LoadLevel", Run(() => loader.activate = false));
	}

	[Fact]
	public void CodeProfiler () {
		// A Begin/End pair each frame gives one report with an AI row of percent, time, count and
		// time, and no unmatched warning.
		string log = Report(() => { global::CodeProfiler.Begin("AI"); global::CodeProfiler.End("AI"); });
		Assert.Single(Regex.Matches(log, "Avg frame time"));
		Assert.Matches(@"\nAI +[0-9.]+% +[0-9.]+ms +[0-9.]+ +[0-9.]+ms", log);
		Assert.DoesNotContain("Unmatched", log);
		Assert.Contains("Code Profiler", Host.guiTexts);
		Assert.Contains(Host.guiTexts, t => t.Contains("Label     Total"));
		// End with no open Begin throws.
		Assert.Throws<InvalidOperationException>(() => global::CodeProfiler.End());
	}

	[Fact]
	public void ProfilerRules () {
		global::CodeProfiler.Begin("Old");
		global::CodeProfiler.End();
		Host.Frames(1000);
		Application.LoadLevel("menu");  // destroys the profiler's object; the next Begin makes a new one
		Host.Frame();
		global::CodeProfiler.Begin("Outer");
		global::CodeProfiler.Begin("Inner");
		// Ending Outer while Inner is still open leaves one frame on the stack: the report warns
		// of it, Inner gets the time and Outer shows zeros.
		global::CodeProfiler.End("Outer");
		GameObject second = Game.Obj("Second");
		Game.Scene(() => second.AddComponent<CodeProfiler>());
		// Only one profiler is kept, so this second component is removed.
		Assert.Null(second.GetComponent<CodeProfiler>());
		string log = Report(() => {});
		Assert.Single(Regex.Matches(log, "Avg frame time"));
		Assert.True(double.Parse(Regex.Match(log, "Avg frame time: ([0-9.]+)ms").Groups[1].Value) >= 15);  // frames sleep 20 ms
		Assert.Contains("Unmatched Begin() and End()? stack count=1", log);
		Assert.Matches(@"\nInner +[0-9.]+% +[0-9.]+ms +[0-9.]+ +[1-9][0-9.]*ms", log);
		Assert.Matches(@"\nOuter +0\.000% +0\.000ms +[0-9.]+ +0\.000ms", log);
	}
}
