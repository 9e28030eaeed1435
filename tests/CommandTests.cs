using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CommandTests {
	public CommandTests () { Game.Reset(); }

	static T Add<T> (string name, float x = 0) where T : Component { return Game.Obj(name, new Vector3(x, 0, 0)).AddComponent<T>(); }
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

	static Rotate Gear (float timeSec) { Rotate r = Add<Rotate>("Gear"); r.timeSec = new Vector3(timeSec, 0, 0); r.play = false; return r; }
	static GameObject Body (string name, float y) { GameObject g = Game.Box(name, new Vector3(0, y, 5), Vector3.one); g.AddComponent<Rigidbody>(); return g; }

	[Fact]
	public void CommandObjects () {
		Door door = null; Motor motor = null; Grip grip = null; Sound sound = null; Trap trap = null;
		Wall wall = null; Block block = null; Destroyer destroyer = null; Disabler disabler = null;
		GameObject[] t = new GameObject[3];
		BotCtrl player = Level(() => {
			door = Add<Door>("Door");
			door.gameObject.AddComponent<CommandData>().rotation = new Vector3(0, 90, 0);
			motor = Add<Motor>("Motor");
			motor.gameObject.AddComponent<CommandData>().position = new Vector3(2, 0, 0);
			motor.gears = new[] { Gear(2).gameObject };
			grip = Add<Animator>("Grip").gameObject.AddComponent<Grip>();
			sound = Snd("Sound").AddComponent<Sound>();
			trap = Add<Trap>("Trap");
			wall = Game.Box("Wall", new Vector3(0, 0, 9), Vector3.one).AddComponent<Wall>();
			block = Game.Box("Block", new Vector3(0, 0, 9), Vector3.one).AddComponent<Block>();
			for (int i = 0; i < 3; i++) t[i] = Game.Obj("T" + i);
			t[2].SetActive(false);
			destroyer = Add<Destroyer>("Destroyer");
			destroyer.targets = new[] { t[0] };
			disabler = Add<Disabler>("Disabler");
			disabler.targets = new[] { t[1] };
			EnableObj enabler = Add<EnableObj>("EnableObj");
			enabler.delayTime = 1;
			enabler.targets = new[] { t[2] };
		});
		Host.Frame();
		trap.SendMessage("OnCollisionEnter", new Collision { collider = player.collider });
		Assert.Same(trap.gameObject, player.dependTarget);
		Send(door, "Open"); Send(motor, "Open"); Send(grip, "Switch"); Send(sound, "Play"); Send(trap, "Deactivate");
		Send(wall, "Disable"); Send(block, "Disable"); Send(destroyer, "Disable"); Send(disabler, "Kill");
		Host.Frame();
		Assert.True(player.isHit);
		trap.SendMessage("OnCollisionEnter", new Collision { collider = player.collider });
		Assert.Null(player.dependTarget);
		Assert.True(motor.gears[0].GetComponent<Rotate>().play);
		Assert.False(t[2].activeInHierarchy);
		Host.Seconds(1.2f);
		Assert.Equal(90f, door.transform.eulerAngles.y, 2);
		Assert.Equal(2f, motor.transform.position.x, 3);
		Assert.False(motor.gears[0].GetComponent<Rotate>().play);
		Assert.True(grip.GetComponent<Animator>().GetBool("On"));
		Assert.True(On(sound.gameObject));
		Assert.False(wall.gameObject.activeInHierarchy);
		Assert.True(block.collider.isTrigger);
		Assert.False(t[0].activeInHierarchy);
		Assert.True(t[1] == null);
		Assert.True(t[2].activeInHierarchy);
		Send(wall, "Switch"); Send(sound, "Switch"); Send(destroyer, "Enable");
		Host.Frame();
		Assert.True(wall.gameObject.activeInHierarchy);
		Assert.False(On(sound.gameObject));
		Assert.True(t[0].activeInHierarchy);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void DoorSoundOnChange () {
		Door door = null;
		Game.Scene(() => {
			door = Snd("Door").AddComponent<Door>();
			door.gameObject.AddComponent<CommandData>().position = Vector3.up;
		});
		string[] commands = { "Open", "Open", "Close", "Close", "Switch" };
		for (int i = 0; i < commands.Length; i++) {
			door.audio.Stop();
			Send(door, commands[i]);
			Host.Frame();
			Assert.Equal(i % 2 == 0, On(door.gameObject));
		}
	}

	[Fact]
	public void MotorGears () {
		Motor motor = null;
		Rotate gear = null;
		Game.Scene(() => {
			motor = Add<Motor>("Motor");
			motor.gameObject.AddComponent<CommandData>().position = Vector3.up;
			gear = Gear(3);
			motor.gears = new[] { gear.gameObject };
		});
		foreach (int direction in new[] { 1, -1 }) {
			Send(motor, direction > 0 ? "Open" : "Close");
			Host.Frames(2);
			Assert.True(gear.play);
			Assert.Equal(3f * direction, gear.timeSec.x);
			Quaternion turn = gear.transform.rotation;
			Host.Frame();
			Assert.NotEqual(turn, gear.transform.rotation);
			Host.Seconds(1);
			Assert.Equal(direction > 0 ? 1f : 0f, motor.transform.position.y, 3);
			Assert.False(gear.play);
		}
	}

	[Fact]
	public void AnimationFlags () {
		foreach (Type type in new[] { typeof(Destroyer), typeof(Disabler) }) {
			Game.Reset();
			GameObject target = null;
			Component c = null;
			Game.Scene(() => {
				target = Game.Obj("Target");
				c = Game.Obj("Flags").AddComponent(type);
				type.GetField("controlFromAnimation").SetValue(c, true);
				type.GetField("targets").SetValue(c, new[] { target });
			});
			Host.Frame();
			Set(c, "_disable", true);
			Host.Frame();
			Assert.False(target.activeInHierarchy);
			Set(c, "_disable", false);
			Host.Frame();
			Assert.True(target.activeInHierarchy);
			Set(c, "_kill", true);
			Host.Frames(2);
			Assert.True(target == null);
		}
	}

	[Fact]
	public void BlockTrigger () {
		Block block = null;
		Game.Scene(() => {
			block = Game.Box("Block", Vector3.zero, Vector3.one).AddComponent<Block>();
			Set(block, "_enabled", false);
		});
		Host.Frame();
		Assert.True(block.collider.isTrigger);
		foreach (string command in new[] { "Enable", "Switch", "Switch" }) {
			Send(block, command);
			Host.Frame();
			Assert.Equal(!block.enabled, block.collider.isTrigger);
		}
		Assert.False(block.collider.isTrigger);
	}

	[Fact]
	public void SoundFade () {
		Action_MiskasSound_01 action = null;
		Game.Scene(() => {
			action = Add<Action_MiskasSound_01>("Action");
			action.soundBgMusic = Snd("Music", 0.6f);
			action.soundRun = Snd("Run", 0.8f);
		});
		Host.Frame();
		action.soundRun.audio.Play();
		Send(action, "Execute");
		Host.Seconds(3.1f);
		Assert.True(On(action.soundBgMusic) && action.soundBgMusic.audio.volume < 0.1f);
		Assert.InRange(action.soundRun.audio.volume, 0.01f, 0.1f);
		Host.Seconds(0.4f);
		Assert.False(On(action.soundRun));
		Host.Seconds(3.5f);
		Assert.Equal(0.6f, action.soundBgMusic.audio.volume);
		Assert.True(On(action.soundBgMusic));
	}

	[Fact]
	public void OlaPitDrop () {
		BaseAction[] pits = new BaseAction[2];
		GameObject[] boxes = new GameObject[2];
		GameObject wall = null, old = null;
		Game.Scene(() => {
			Action_OlaPit_11 p11 = Add<Action_OlaPit_11>("Pit11");
			Action_OlaPit_12 p12 = Add<Action_OlaPit_12>("Pit12");
			p11.boxToSwap = boxes[0] = Body("Box11", 1);
			p12.boxToSwap = boxes[1] = Body("Box12", 1);
			p11.wall = wall = Game.Obj("Wall");
			p12.wallToDisable = old = Game.Obj("Old");
			pits = new BaseAction[] { p11, p12 };
		});
		Host.Frame();
		Assert.False(boxes[0].activeInHierarchy || boxes[1].activeInHierarchy || wall.activeInHierarchy);
		foreach (BaseAction pit in pits) Send(pit, "Execute");
		Host.Frame();
		Assert.Equal(4f, boxes[0].transform.position.y, 3);
		Assert.Equal(2.5f, boxes[1].transform.position.y, 3);
		Host.Seconds(0.5f);
		foreach (GameObject box in boxes) {
			Assert.True(box.activeInHierarchy && !box.collider && !box.rigidbody);
			Assert.Equal(new Vector3(0, 1, 5), box.transform.position);
		}
		Assert.True(wall.activeInHierarchy);
		Assert.False(old.activeInHierarchy || pits[0].gameObject.activeInHierarchy || pits[1].gameObject.activeInHierarchy);
		Assert.Empty(Host.errors);
	}

	// An action with a sound object (volume 0.5) in each of its sound slots.
	static T Act<T> () where T : BaseAction {
		T a = Add<T>(typeof(T).Name);
		foreach (FieldInfo f in typeof(T).GetFields()) if (f.Name.StartsWith("sound")) f.SetValue(a, Snd(f.Name, 0.5f));
		return a;
	}

	[Fact]
	public void ScriptedActions () {
		Action_HrotorgSound_01 hrotorg = null; Action_MiskasSound_00 miskas = null; Action_PelkeSound_01 pelke = null; Action_PelkeSound_00 wake = null;
		Action_OlaPit_0 pit = null; Action_PelkeFloor floor = null; Action_Start_Intro intro = null; BaseAction plain = null;
		Meska bear = null, beaver = null;
		InventoryItem key = null;
		BotCtrl player = Level(() => {
			hrotorg = Act<Action_HrotorgSound_01>(); miskas = Act<Action_MiskasSound_00>(); pelke = Act<Action_PelkeSound_01>(); wake = Act<Action_PelkeSound_00>();
			intro = Add<Action_Start_Intro>("Intro"); plain = Add<BaseAction>("Plain");
			pit = Add<Action_OlaPit_0>("Pit");
			pit.box = Game.Obj("Box", new Vector3(0, 3, 0));
			pit.boxToSwap = Game.Obj("Swap", new Vector3(0, 1, 0));
			pit.wall = Game.Obj("PitWall");
			bear = Add<Meska>("Bear", 50);
			Add<Action_Miskas_Bear_WakeUp_10>("BearWakeUp").target = bear.gameObject;
			beaver = Game.Obj("Beaver", new Vector3(-50, 0, 0)).AddComponent<Bebras>();
			key = Game.Box("KeyPart", new Vector3(3, 0.5f, 0), Vector3.one).AddComponent<InventoryItem>();
			key.collider.isTrigger = true;
			key.gameObject.AddComponent<BebrasWakeUp>().target = beaver.transform;
			floor = Add<Action_PelkeFloor>("Floor");
			floor.keyPart = key.gameObject;
			floor.boards = Add<Animator>("Boards").gameObject;
			floor.wall = Game.Obj("FloorWall");
			floor.wakeUpTrigger = wake.gameObject;
		});
		Host.Frame();
		hrotorg.soundRun.audio.Play(); miskas.soundBgFx.audio.Play(); miskas.soundRun.audio.volume = 0; pelke.soundRoar.audio.Play();
		foreach (Component c in new Component[] { hrotorg, miskas, pelke, pit, floor, intro, plain, bear, beaver })
			if (c is BaseAction) Send(c, "Execute");
		Send(GameObject.Find("BearWakeUp").GetComponent<BaseAction>(), "Execute");
		string log = Game.Log(Host.Frame);
		Assert.Contains("<BaseAction : Execute ()>", log);
		Assert.True(On(hrotorg.soundBgFx) && On(hrotorg.soundNooo) && !On(hrotorg.soundChicken));
		Assert.True(On(miskas.soundRun) && !On(miskas.soundBgFx) && !On(miskas.soundRoar));
		Assert.Equal(0.5f, miskas.soundRun.audio.volume);
		Assert.True(Registry.introIsPlaying && !intro.gameObject.activeInHierarchy);
		Assert.True(!pit.box.activeInHierarchy && pit.boxToSwap.activeInHierarchy && pit.wall.activeInHierarchy);
		Assert.Equal(3f, pit.boxToSwap.transform.position.y, 3);
		Assert.True(floor.boards.GetComponent<Animator>().GetBool("destruct") && floor.wall.activeInHierarchy);
		Host.Seconds(1.1f);
		Assert.Equal(1f, pit.boxToSwap.transform.position.y, 3);
		Assert.False(floor.wall.activeInHierarchy || floor.gameObject.activeInHierarchy || pit.gameObject.activeInHierarchy);
		Assert.True(On(miskas.soundRoar));
		Assert.True(bear.transform.position.x < 50 && beaver.transform.position.x > -50);
		key.SendMessage("OnTriggerEnter", player.collider);
		Host.Seconds(1.1f);
		Assert.True(On(hrotorg.soundChicken) && !On(hrotorg.soundRun) && On(wake.soundRun));
		Host.Seconds(1);
		Assert.True(On(hrotorg.soundBgMusic) && !On(pelke.soundRoar) && !On(wake.soundRoar));
		Host.Seconds(1);
		Assert.True(On(wake.soundRoar) && !On(hrotorg.soundBreath));
		Host.Seconds(2);
		Assert.True(On(hrotorg.soundBreath) && On(pelke.soundBreath));
		Send(plain, "Disable");
		Host.Frame();
		Send(plain, "Enable");
		Assert.False(plain.gameObject.activeInHierarchy);
		Host.Frame();
		Assert.True(plain.gameObject.activeInHierarchy);
		Assert.Empty(Host.errors);
	}
}
