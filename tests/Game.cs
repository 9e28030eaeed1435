using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The objects tests share, built as a scene would hold them, on a fresh engine.</summary>
public static class Game {
	static Dictionary<FieldInfo, object> launch;

	/// <summary>A fresh start of the program: no scene, no saves, every static of the game and the plug-ins as at launch.</summary>
	public static void Reset () {
		Host.Reset();
		if (launch == null) {
			launch = new Dictionary<FieldInfo, object>();
			foreach (Assembly asm in new[] { typeof(Registry).Assembly, typeof(LeanTween).Assembly })
				foreach (Type t in asm.GetTypes().Where(t => t.Namespace != "UnityEngine" && !t.ContainsGenericParameters))
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral))
						launch[f] = Copy(f.GetValue(null));
		}
		foreach (var entry in launch) {
			if (!entry.Key.IsInitOnly) entry.Key.SetValue(null, Copy(entry.Value));
			else if (entry.Value is IList items) {
				IList live = (IList)entry.Key.GetValue(null);
				live.Clear();
				foreach (object item in items) live.Add(item);
			}
		}
	}

	// Arrays and lists are changed in place by the game, so each start gets its own copy.
	static object Copy (object value) {
		if (value is Array array) return array.Clone();
		if (value is IList list && !(value is Array)) return Activator.CreateInstance(value.GetType(), list);
		return value;
	}

	/// <summary>Builds objects as a scene load does: their Awake and OnEnable run once all exist.</summary>
	public static void Scene (Action build) { Host.Load(build); }

	public static GameObject Obj (string name, Vector3 position = default(Vector3), string tag = "Untagged") {
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.position = position;
		return go;
	}

	/// <summary>A solid box, such as the ground.</summary>
	public static GameObject Box (string name, Vector3 center, Vector3 size, int layer = 0) {
		GameObject go = Obj(name, center);
		go.layer = layer;
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	/// <summary>A player character as the levels hold it.</summary>
	public static BotCtrl Player (Vector3 position) {
		GameObject go = Obj("Player", position, "Player");
		go.AddComponent<Rigidbody>().freezeRotation = true;
		go.AddComponent<CapsuleCollider>();
		go.AddComponent<AudioSource>();
		go.AddComponent<Inventory>();
		go.AddComponent<BotCtrl>();
		go.AddComponent<WindTubesActivator>();
		return go.GetComponent<BotCtrl>();
	}

	/// <summary>A level: the settings object with its Registry, the scene script, the player on a ground box, the main camera,
	/// the level's drop coin (hidden until a hit drops it), and the objects `more` builds in the same load. Returns the player.</summary>
	public static BotCtrl Level (Type scene, Action<Registry> more = null, Vector3 playerPosition = default(Vector3)) {
		BotCtrl player = null;
		Scene(() => {
			Registry registry = Obj("Settings").AddComponent<Registry>();
			registry.sceneObject = Obj("Scene").AddComponent(scene).gameObject;
			registry.players = new[] { (player = Player(playerPosition)).gameObject };
			Box("Ground", playerPosition + new Vector3(0, -0.5f, 0), new Vector3(1000, 1, 1000));
			Obj("Main Camera", playerPosition + new Vector3(0, 2, -10), "MainCamera").AddComponent<Camera>().gameObject.AddComponent<CameraController>().target = registry.players[0];
			registry.coin = Obj("Coin").AddComponent<Coin>().gameObject;
			registry.coin.SetActive(false);
			if (more != null) more(registry);
		});
		return player;
	}

	/// <summary>What the game printed while the action ran.</summary>
	public static string Log (Action action) {
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(old); }
		return log.ToString();
	}
}
