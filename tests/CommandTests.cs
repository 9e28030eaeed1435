/*
 * Builds small scenes of command objects, sends them commands by name through ExecuteCommand, then
 * advances simulated time with Host and checks position, rotation, audio and active state. The
 * static helpers build the common fixtures: named objects at an x offset, objects with an
 * AudioSource, movers whose CommandData holds the offset they should travel, a stopped gear, and a
 * trigger key that sends a command to a target when picked up. Most tests end by asserting that
 * Host.errors is empty.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CommandTests {
	/// <summary>
	/// xUnit creates a new instance for every test, so Game.Reset runs before each one and no
	/// object or Registry value carries over from another test.
	/// </summary>
	public CommandTests () { Game.Reset(); }

	/// <summary>
	/// The x offset keeps actors apart. ScriptedActions uses it to place the bear at x 50 and the
	/// beaver at -50.
	/// </summary>
	static T Add<T> (string name, float x = 0) where T : Component { return Game.Obj(name, new Vector3(x, 0, 0)).AddComponent<T>(); }
	static GameObject Snd (string name, float volume = 1) { GameObject g = Game.Obj(name); g.AddComponent<AudioSource>().volume = volume; return g; }
	/// <summary>
	/// Needs an AudioSource on g, which Snd and Moving add.
	/// </summary>
	static bool On (GameObject g) { return g.audio.isPlaying; }
	static bool Shown (params GameObject[] gs) { return Array.TrueForAll(gs, g => g.activeInHierarchy); }
	/// <summary>
	/// The cast throws InvalidCastException unless c derives from CallaNixObject.
	/// </summary>
	static void Send (Component c, string command) { ((CallaNixObject)c).ExecuteCommand(command); }
	/// <summary>
	/// Writes a private instance field through reflection to flip flags such as _disable, _kill and
	/// _enabled. If the name does not exist, GetField returns null and SetValue throws.
	/// </summary>
	static void Set (object o, string field, bool value) { o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value); }
	/// <summary>
	/// The CommandData offset is how far the object is expected to move. With (0,2,0), a door that
	/// starts at y 0 ends at y 2.
	/// </summary>
	static T Moving<T> (string name, Vector3 offset) where T : Component { T c = Snd(name).AddComponent<T>(); c.gameObject.AddComponent<CommandData>().position = offset; return c; }
	/// <summary>
	/// The gear starts stopped with timeSec.x 3. MotorGears expects the motor to start it and to
	/// set timeSec.x to 3 or -3.
	/// </summary>
	static Rotate Gear () { Rotate r = Add<Rotate>("Gear"); r.timeSec = new Vector3(3, 0, 0); r.play = false; return r; }
	/// <summary>
	/// A 1×1×1 trigger box at (3,0.5,0). Touching it is expected to send pickUpCommand to
	/// pickUpTarget. ScriptedActions passes a null target with None to get a key that sends
	/// nothing.
	/// </summary>
	static InventoryItem Item (GameObject target, InventoryItem.commEnum command) {
		InventoryItem item = Game.Box("Key", new Vector3(3, 0.5f, 0), Vector3.one).AddComponent<InventoryItem>();
		item.collider.isTrigger = true;
		item.pickUpTarget = target;
		item.pickUpCommand = command;
		return item;
	}

	[Fact]
	public void CommandDispatch () {
		Door door = null;
		InventoryItem key = null;
		BotCtrl player = Game.Level(typeof(MiestasScene), r => key = Item((door = Moving<Door>("Door", new Vector3(0, 2, 0))).gameObject, InventoryItem.commEnum.Open));
		// One frame lets the new objects run before the touch is simulated.
		Host.Frame();
		key.SendMessage("OnTriggerEnter", player.collider);
		Host.Seconds(1.2f);
		// The key's Open command is expected to move the door from y 0 up by its (0,2,0) offset
		// within 1.2 s.
		Assert.Equal(2f, door.transform.position.y, 3);
		Assert.Empty(Host.errors);
	}

	/// <summary>
	/// An unknown command only logs "There's no 'Fly' command in Sound". Play with a target does
	/// not start the sound at once, only after the next frame. The target is kept in dependTarget
	/// even after Stop.
	/// </summary>
	[Fact]
	public void DispatchRules () {
		Sound sound = null;
		GameObject trap = null;
		Game.Scene(() => { sound = Snd("Sound").AddComponent<Sound>(); trap = Game.Obj("Trap"); });
		Host.Frame();
		string log = Game.Log(() => { sound.ExecuteCommand("Play", trap); sound.ExecuteCommand("Fly"); });
		Assert.Contains("There's no 'Fly' command in Sound", log);
		Assert.False(On(sound.gameObject));
		Host.Frame();
		Assert.True(On(sound.gameObject));
		sound.ExecuteCommand("Stop");
		Assert.Same(trap, sound.dependTarget);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CommandObjects () {
		Door door = null; Motor motor = null; Grip grip = null; Sound sound = null; Trap trap = null;
		Wall wall = null; Block block = null; Destroyer destroyer = null; Disabler disabler = null;
		GameObject[] t = new GameObject[3];
		BotCtrl player = Game.Level(typeof(MiestasScene), r => {
			door = Add<Door>("Door");
			// An opening rotation of -90 on y is checked as 270, because Unity reports euler
			// angles in the 0 to 360 range.
			door.gameObject.AddComponent<CommandData>().rotation = new Vector3(0, -90, 0);
			motor = Moving<Motor>("Motor", new Vector3(2, 0, 0));
			motor.gears = new[] { Gear().gameObject };
			grip = Add<Animator>("Grip").gameObject.AddComponent<Grip>();
			sound = Snd("Sound").AddComponent<Sound>();
			trap = Add<Trap>("Trap");
			wall = Add<Wall>("Wall");
			block = Game.Box("Block", new Vector3(0, 0, 9), Vector3.one).AddComponent<Block>();
			for (int i = 0; i < 3; i++) t[i] = Game.Obj("T" + i);
			// T2 starts inactive, so EnableObj's one-second delay can be seen: still inactive
			// after one frame, active by 1.2 s.
			t[2].SetActive(false);
			(destroyer = Add<Destroyer>("Destroyer")).targets = new[] { t[0] };
			(disabler = Add<Disabler>("Disabler")).targets = new[] { t[1] };
			EnableObj enabler = Add<EnableObj>("EnableObj");
			enabler.delayTime = 1;
			enabler.targets = new[] { t[2] };
		});
		Host.Frame();
		// The first collision marks the player hit. The second comes after Deactivate, and the
		// player's dependTarget is expected to stay null.
		trap.SendMessage("OnCollisionEnter", new Collision { collider = player.collider });
		Send(door, "Open"); Send(motor, "Open"); Send(grip, "Switch"); Send(sound, "Play"); Send(trap, "Deactivate");
		Send(wall, "Disable"); Send(block, "Disable"); Send(destroyer, "Disable"); Send(disabler, "Kill");
		Host.Frame();
		Assert.True(player.isHit);
		trap.SendMessage("OnCollisionEnter", new Collision { collider = player.collider });
		Assert.Null(player.dependTarget);
		Assert.False(t[2].activeInHierarchy);
		Host.Seconds(1.2f);
		Assert.Equal(270f, door.transform.eulerAngles.y, 2);
		Assert.Equal(2f, motor.transform.position.x, 3);
		Assert.True(grip.GetComponent<Animator>().GetBool("On") && On(sound.gameObject) && block.collider.isTrigger);
		Assert.True(!wall.gameObject.activeInHierarchy && !t[0].activeInHierarchy && t[1] == null && t[2].activeInHierarchy);
		// Close reverses the door, Switch turns the wall back on and the sound off, and Enable on
		// the destroyer shows t[0] again.
		Send(door, "Close"); Send(wall, "Switch"); Send(sound, "Switch"); Send(destroyer, "Enable");
		Host.Seconds(0.2f);
		// After 0.2 s the door is only partly closed, so its y angle lies between 270 and 360.
		Assert.InRange(door.transform.eulerAngles.y, 271f, 359f);
		Assert.True(wall.gameObject.activeInHierarchy && t[0].activeInHierarchy && !On(sound.gameObject));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void DoorSoundOnChange () {
		Door door = null;
		Game.Scene(() => door = Moving<Door>("Door", Vector3.up));
		// The door is expected to play sound only when its state changes. Trace: Open opens
		// (sound), Open again (none), Close (sound), Close again (none), Switch from closed to
		// open (sound), which gives sound on even i. The source is stopped before each command so
		// only a new play counts.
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
		Game.Scene(() => (motor = Moving<Motor>("Motor", Vector3.up)).gears = new[] { (gear = Gear()).gameObject });
		// For each direction, the gear is expected to run at 3 × direction within two frames and
		// to turn on the next frame. By 1 s the motor should sit at y 1 after Open or back at y 0
		// after Close, with the gear stopped.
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
			// The constructor's reset only covers the first pass, so each type gets a fresh scene.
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
			// Assert.True with == is used here instead of Assert.Null: a destroyed Unity object
			// still has a non-null C# reference, and only Unity's == reports it as null.
			Assert.True(target == null);
		}
	}

	[Fact]
	public void BlockTrigger () {
		Block block = null;
		// _enabled is cleared before the first frame, so the block starts as a trigger.
		Game.Scene(() => Set(block = Game.Box("Block", Vector3.zero, Vector3.one).AddComponent<Block>(), "_enabled", false));
		Host.Frame();
		Assert.True(block.collider.isTrigger);
		// The collider is expected to be a trigger exactly when the component is disabled. Trace:
		// Enable makes it solid, Switch makes it a trigger, Switch makes it solid again, which is
		// checked after the loop.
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
		// Music starts at 0.6 and the run sound at 0.8. By 3.1 s both are faded low, with music
		// still playing. The run sound stops by 3.5 s, and by 7 s the music is back at full 0.6
		// volume.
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
		Action_OlaPit_11 p11 = null;
		Action_OlaPit_12 p12 = null;
		GameObject[] boxes = new GameObject[2];
		Game.Scene(() => {
			for (int i = 0; i < 2; i++) (boxes[i] = Game.Box("Box", new Vector3(0, 1, 5), Vector3.one)).AddComponent<Rigidbody>();
			(p11 = Add<Action_OlaPit_11>("Pit11")).boxToSwap = boxes[0];
			(p12 = Add<Action_OlaPit_12>("Pit12")).boxToSwap = boxes[1];
			p11.wall = Game.Obj("Wall");
			p12.wallToDisable = Game.Obj("Old");
		});
		Host.Frame();
		// After the first frame, both boxes and the pit wall are expected to be hidden.
		Assert.False(boxes[0].activeInHierarchy || boxes[1].activeInHierarchy || p11.wall.activeInHierarchy);
		Send(p11, "Execute"); Send(p12, "Execute");
		Host.Frame();
		// Each Execute is expected to show its box raised from y 1, to 4 for Pit11 and to 2.5 for
		// Pit12.
		Assert.Equal(4f, boxes[0].transform.position.y, 3);
		Assert.Equal(2.5f, boxes[1].transform.position.y, 3);
		Host.Seconds(0.5f);
		foreach (GameObject box in boxes) {
			// !box.collider and !box.rigidbody use Unity's bool conversion, which is true once
			// those components are destroyed.
			Assert.True(box.activeInHierarchy && !box.collider && !box.rigidbody);
			Assert.Equal(new Vector3(0, 1, 5), box.transform.position);
		}
		Assert.True(p11.wall.activeInHierarchy);
		Assert.False(p12.wallToDisable.activeInHierarchy || p11.gameObject.activeInHierarchy || p12.gameObject.activeInHierarchy);
		Assert.Empty(Host.errors);
	}

	// An action with a sound object (volume 0.5) in each of its sound slots.
	static T Act<T> () where T : BaseAction {
		T a = Add<T>(typeof(T).Name);
		// GetFields() without binding flags returns only public fields. Each public field whose
		// name starts with "sound" gets its own object named after that field.
		foreach (FieldInfo f in typeof(T).GetFields()) if (f.Name.StartsWith("sound")) f.SetValue(a, Snd(f.Name, 0.5f));
		return a;
	}

	[Fact]
	public void ScriptedActions () {
		Action_HrotorgSound_01 hrotorg = null; Action_MiskasSound_00 miskas = null; Action_PelkeSound_01 pelke = null; Action_PelkeSound_00 wake = null;
		Action_OlaPit_0 pit = null; Action_PelkeFloor floor = null; BaseAction[] actions = null;
		Meska bear = null, beaver = null;
		BotCtrl player = Game.Level(typeof(MiestasScene), r => {
			hrotorg = Act<Action_HrotorgSound_01>(); miskas = Act<Action_MiskasSound_00>(); pelke = Act<Action_PelkeSound_01>(); wake = Act<Action_PelkeSound_00>();
			pit = Add<Action_OlaPit_0>("Pit");
			pit.box = Game.Obj("Box", new Vector3(0, 3, 0));
			pit.boxToSwap = Game.Obj("Swap", new Vector3(0, 1, 0));
			pit.wall = Game.Obj("PitWall");
			bear = Add<Meska>("Bear", 50);
			Action_Miskas_Bear_WakeUp_10 bearWakeUp = Add<Action_Miskas_Bear_WakeUp_10>("BearWakeUp");
			bearWakeUp.target = bear.gameObject;
			beaver = Add<Bebras>("Beaver", -50);
			floor = Add<Action_PelkeFloor>("Floor");
			floor.keyPart = Item(null, InventoryItem.commEnum.None).gameObject;
			floor.keyPart.AddComponent<BebrasWakeUp>().target = beaver.transform;
			floor.boards = Add<Animator>("Boards").gameObject;
			floor.wall = Game.Obj("FloorWall");
			floor.wakeUpTrigger = wake.gameObject;
			actions = new BaseAction[] { hrotorg, miskas, pelke, pit, floor, bearWakeUp, Add<Action_Start_Intro>("Intro"), Add<BaseAction>("Plain") };
		});
		Host.Frame();
		hrotorg.soundRun.audio.Play(); miskas.soundBgFx.audio.Play(); miskas.soundRun.audio.volume = 0; pelke.soundRoar.audio.Play();
		foreach (BaseAction action in actions) Send(action, "Execute");
		// Executing a plain BaseAction is expected to log "<BaseAction : Execute ()>" during the
		// next frame.
		Assert.Contains("<BaseAction : Execute ()>", Game.Log(Host.Frame));
		Assert.True(On(hrotorg.soundBgFx) && On(hrotorg.soundNooo) && !On(hrotorg.soundChicken));
		Assert.True(On(miskas.soundRun) && !On(miskas.soundBgFx) && !On(miskas.soundRoar));
		Assert.Equal(0.5f, miskas.soundRun.audio.volume);
		Assert.True(Registry.introIsPlaying && !actions[6].gameObject.activeInHierarchy);
		Assert.True(!pit.box.activeInHierarchy && Shown(pit.boxToSwap, pit.wall));
		// The swap box is expected to appear at the hidden box's y of 3, then be back at y 1 after
		// 1.1 s.
		Assert.Equal(3f, pit.boxToSwap.transform.position.y, 3);
		Assert.True(floor.boards.GetComponent<Animator>().GetBool("destruct") && floor.wall.activeInHierarchy);
		Host.Seconds(1.1f);
		Assert.Equal(1f, pit.boxToSwap.transform.position.y, 3);
		Assert.False(floor.wall.activeInHierarchy || floor.gameObject.activeInHierarchy || pit.gameObject.activeInHierarchy);
		// The bear's x is expected to have dropped below 50 and the beaver's to have risen above
		// -50.
		Assert.True(On(miskas.soundRoar) && bear.transform.position.x < 50 && beaver.transform.position.x > -50);
		floor.keyPart.SendMessage("OnTriggerEnter", player.collider);
		Host.Seconds(1.1f);
		// After the floor key is picked up, sounds are checked at 1.1, 2.1, 3.1 and 5.1 s to
		// follow the scripted order.
		Assert.True(On(hrotorg.soundChicken) && !On(hrotorg.soundRun) && On(wake.soundRun));
		Host.Seconds(1);
		Assert.True(On(hrotorg.soundBgMusic) && !On(pelke.soundRoar) && !On(wake.soundRoar));
		Host.Seconds(1);
		Assert.True(On(wake.soundRoar) && !On(hrotorg.soundBreath));
		Host.Seconds(2);
		Assert.True(On(hrotorg.soundBreath) && On(pelke.soundBreath));
		Send(actions[7], "Disable");
		Host.Frame();
		Send(actions[7], "Enable");
		// Enable is not applied at once: the object stays inactive until the next frame.
		Assert.False(actions[7].gameObject.activeInHierarchy);
		Host.Frame();
		Assert.True(actions[7].gameObject.activeInHierarchy);
		Assert.Empty(Host.errors);
	}
}
