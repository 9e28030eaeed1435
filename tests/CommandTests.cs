using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CommandTests {
	public CommandTests () { Game.Reset(); }

	static T Add<T> (string name, float y = 0) where T : Component { return Game.Obj(name, new Vector3(0, y, 0)).AddComponent<T>(); }
	static GameObject Snd (string name, float volume = 1) { GameObject g = Game.Obj(name); g.AddComponent<AudioSource>().volume = volume; return g; }
	static bool On (GameObject g) { return g.audio.isPlaying; }
	static void Send (Component c, string command) { ((CallaNixObject)c).ExecuteCommand(command); }
	static void Set (object o, string field, object value) { o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value); }

	// A level's settings, its player standing on the ground, and the level's drop coin.
	static BotCtrl Level (Action more) {
		BotCtrl player = null;
		Game.Scene(() => {
			Registry registry = Game.Obj("Settings").AddComponent<Registry>();
			player = Game.Player(Vector3.zero);
			registry.players = new[] { player.gameObject };
			registry.coin = Add<Coin>("Coin").gameObject;
			Game.Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
			more();
		});
		return player;
	}

	[Fact]
	public void CommandDispatch () {
		Door door = null;
		InventoryItem key = null;
		BotCtrl player = Level(() => {
			door = Add<Door>("Door");
			door.gameObject.AddComponent<CommandData>().position = new Vector3(0, 2, 0);
			key = Game.Box("Key", new Vector3(3, 0.5f, 0), Vector3.one).AddComponent<InventoryItem>();
			key.collider.isTrigger = true;
			key.pickUpTarget = door.gameObject;
			key.pickUpCommand = InventoryItem.commEnum.Open;
		});
		Host.Frame();
		key.SendMessage("OnTriggerEnter", player.collider);
		Host.Seconds(1.2f);
		Assert.Equal(2f, door.transform.position.y, 3);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void DispatchRules () {
		Sound sound = null;
		GameObject trap = null;
		Game.Scene(() => {
			sound = Snd("Sound").AddComponent<Sound>();
			trap = Game.Obj("Trap");
		});
		Host.Frame();
		string log = Game.Log(() => { sound.ExecuteCommand("Play", trap); sound.ExecuteCommand("Fly"); });
		Assert.Contains("There's no 'Fly' command in Sound", log);
		Assert.False(On(sound.gameObject));
		Host.Frame();
		Assert.True(On(sound.gameObject));
		sound.ExecuteCommand("Stop");
		Assert.Same(trap, sound.dependTarget);
		Host.Frame();
		Assert.False(On(sound.gameObject));
		Assert.Empty(Host.errors);
	}
}
