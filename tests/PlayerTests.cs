/*
 * Checks the player character in a Miestas level on the test host: running and turning, input
 * priority, virtual buttons, speed near boxes and in water, axis turns, wall jumps, ledges and
 * ropes, hits and dizziness, checkpoints, camera follow and zoom, and objects that move the
 * player. Level resets the engine, builds the level through Game.Level with the test's own
 * objects, runs three frames and keeps the player in p. Enter fires trigger and collision messages
 * straight at a component with p's collider, so the checks don't need the physics to reach it. Run
 * holds the horizontal axis, steps frames and returns one velocity component.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayerTests {
	BotCtrl p;
	public PlayerTests () { Game.Reset(); }

	// A fresh start in a level (Game.Level, `more` built with it), three frames in.
	void Level (Action<Registry> more = null) {
		// Reset here as well, since some tests build several levels in a row.
		Game.Reset();
		p = Game.Level(typeof(MiestasScene), more);
		Host.Frames(3);
	}
	/// <summary>
	/// A unit box marked as a trigger; the tag is set after Box, which gives every object Untagged.
	/// </summary>
	static GameObject Trigger (string name, Vector3 at, string tag = "Untagged") {
		GameObject g = Game.Box(name, at, Vector3.one);
		g.collider.isTrigger = true;
		g.tag = tag;
		return g;
	}
	/// <summary>
	/// OnCollisionEnter gets a Collision holding p's collider, and every other message gets the
	/// collider itself; the cast to object gives both branches of the conditional a common type.
	/// </summary>
	void Enter (Component c, string message = "OnTriggerEnter") { c.SendMessage(message, message == "OnCollisionEnter" ? new Collision { collider = p.collider } : (object)p.collider); }
	static void Jump () { Key("Jump"); }
	static void Key (string key) { Host.Press(key); Host.Frame(); Host.Release(key); }
	/// <summary>
	/// The axis stays set after the call, so later calls pass 0 to clear it; with 0 frames the call
	/// only sets the axis.
	/// </summary>
	float Run (float h, int frames, bool z = true) { Host.SetAxis("Horizontal", h); Host.Frames(frames); return z ? p.rigidbody.velocity.z : p.rigidbody.velocity.x; }

	[Fact]
	public void RunAndTurn () {
		AxisTrigger axis = null;
		VCButtonBase right = null;
		Level(r => { axis = Trigger("AxisTrig", new Vector3(0, 0.5f, 6)).AddComponent<AxisTrigger>(); right = Game.Obj("R").AddComponent<VCButtonBase>(); right.vcName = "Right"; });
		// Full speed is 5. Ten frames at 0.02 s at that speed cover 1.0, so the position range
		// allows for the start-up.
		Assert.Equal(5f, Run(1, 10), 3);
		Assert.InRange(p.transform.position.z, 0.8f, 1.1f);
		// Reversing the input flips fw and turns the player to a yaw of 180.
		Assert.Equal(-5f, Run(-1, 20), 3);
		Assert.False(p.fw);
		Assert.Equal(180f, p.transform.eulerAngles.y, 1);
		// Clears the axis, so the Right button alone drives the next run.
		Run(0, 1);
		right.Press();
		Assert.Equal(5f, Run(0, 60), 3);
		Assert.Equal(0f, p.transform.eulerAngles.y, 1);
		// The axis trigger switches the player to X, snaps z to the trigger's 6 and turns it to a
		// yaw of 90.
		Enter(axis);
		Assert.Same(axis, Registry.activeAxis);
		Assert.Equal("X", p.moveAxis);
		Assert.Equal(5f, Run(0, 20, false), 3);
		Assert.Equal(6f, p.transform.position.z, 3);
		Assert.Equal(90f, p.transform.eulerAngles.y, 1);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void KeyboardBeforeStick () {
		VCAnalogJoystickBase stick = null;
		Level(r => { stick = Game.Obj("S").AddComponent<VCAnalogJoystickBase>(); stick.vcName = "stick"; });
		// The stick alone gives -5; keyboard input of 1 overrides it and gives 5.
		stick.AxisX = -1;
		Assert.Equal(-5f, Run(0, 2), 3);
		Assert.Equal(5f, Run(1, 2), 3);
	}

	[Fact]
	public void LeftButtonRampAndDecay () {
		VCButtonBase left = null, right = null;
		Level(r => {
			left = Game.Obj("L").AddComponent<VCButtonBase>(); left.vcName = "Left";
			right = Game.Obj("R").AddComponent<VCButtonBase>(); right.vcName = "Right";
		});
		right.Press();
		Assert.Equal(1.2f, Run(0, 13), 3); // held 0.24 s: 0.24 of full speed
		right.Release();
		left.Press();
		Assert.Equal(-2.4f, Run(0, 13), 3); // left: twice that
		left.Release();
		// After release, the speed falls by 0.3 each frame: -2.4, -2.1, -1.8. Six more steps reach
		// 0, within the 7 frames.
		Assert.Equal(-2.1f, Run(0, 1), 3);
		Assert.Equal(-1.8f, Run(0, 1), 3);
		Assert.Equal(0f, Run(0, 7), 3);
	}

	[Fact]
	public void SpeedNearBoxesAndInWater () {
		Func<Action<Registry>, float> speed = build => { Level(build); return Run(1, 3); };
		// A box tagged box just ahead, on layer 0, cuts the speed to 1.875 (5 × 0.375); on layer
		// 16 it cuts it to 3.75 (5 × 0.75).
		Assert.Equal(1.875f, speed(r => Game.Box("Box", new Vector3(0, 0.5f, 0.9f), Vector3.one).tag = "box"), 3);
		Assert.Equal(3.75f, speed(r => Game.Box("Box", new Vector3(0, 0.5f, 0.9f), Vector3.one, 16).tag = "box"), 3);
		InWater water = null;
		// The water trigger slows the player only after Enter, to 2.5, half of full speed; Disable
		// restores 5 and Switch brings back 2.5.
		Assert.Equal(5f, speed(r => water = Trigger("Water", Vector3.zero).AddComponent<InWater>()), 3);
		Enter(water);
		Assert.Equal(2.5f, Run(1, 2), 3);
		water.Disable();  // switched while the player is inside
		Assert.Equal(5f, Run(1, 2), 3);
		water.Switch();
		Assert.Equal(2.5f, Run(1, 2), 3);
	}

	[Fact]
	public void AxisTurnAtTrigger () {
		// Returns the x velocity after the turn at a trigger at the origin; toRight gives +5,
		// otherwise -5 with a yaw of 270, and a wall just behind gives -5 even with toRight.
		Func<bool, bool, float> turn = (toRight, wallBehind) => {
			AxisTrigger axis = null;
			Level(r => {
				axis = Trigger("AxisTrig", new Vector3(0, 0.5f, 0)).AddComponent<AxisTrigger>();
				axis.toRight = toRight;
				if (wallBehind) Game.Box("Wall", new Vector3(0, 0.5f, -0.9f), Vector3.one);
			});
			Enter(axis);
			return Run(1, 30, false);
		};
		Assert.Equal(5f, turn(true, false), 3);
		Assert.Equal(-5f, turn(false, false), 3);
		Assert.Equal(270f, p.transform.eulerAngles.y, 1);
		Assert.Equal(-5f, turn(true, true), 3);
	}

	[Fact]
	public void WallJumpAndLedgeClimb () {
		GameObject edge = null;
		// A wall just ahead, 10 high, and a ledge trigger tagged edge, 2 up and 6 behind.
		Level(r => { Game.Box("Wall", new Vector3(0, 5, 1), new Vector3(4, 10, 1)); edge = Trigger("Edge", new Vector3(0, 2, -6), "edge"); edge.AddComponent<Rope>(); });
		Jump();
		Host.Frames(2);
		Assert.True(p.inAir);
		Assert.True(p.rigidbody.velocity.y > 10);
		for (int i = 0; i < 200 && !p.secondJump; i++) Host.Frame(); // up and sliding down the wall
		Host.Frame();
		// Sliding down the wall holds the drag at 10.
		Assert.Equal(10f, p.rigidbody.drag);
		Jump();
		Host.Frames(2);
		Assert.False(p.fw); // the wall jump turns and pushes away
		Assert.True(p.rigidbody.velocity.z < -5 && p.rigidbody.velocity.y > 10);
		// Up to 300 frames to land back on the ground.
		for (int i = 0; i < 300 && p.inAir; i++) Host.Frame();
		Assert.Equal(0f, p.transform.position.y, 1);
		Assert.False(p.inAir);
		Enter(edge.GetComponent<Rope>());
		Host.Frames(20);
		Assert.True(p.isOnEdge);
		Run(-1, 1); // toward the ledge: climbs
		Assert.False(p.isHanging);
		Assert.True(p.rigidbody.velocity.y > 5);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void OneJumpImpulsePerPress () {
		Level();
		// Jump is held for 7 frames. The check allows 6 frames of gravity after vy (5 held, then 1
		// in Jump), about 1.18 less, so neither the held key nor the tap in the air adds a second
		// impulse.
		Host.Press("Jump");
		Host.Frames(2);
		float vy = p.rigidbody.velocity.y;
		Host.Frames(5);
		Host.Release("Jump");
		Jump();
		Assert.Equal(vy - 6 * 0.02f * 9.81f, p.rigidbody.velocity.y, 2);
		Level();
		// A dizzy player can't jump and stays on the ground.
		p.ExecuteCommand("DizzyOn");
		Jump();
		Host.Frames(5);
		Assert.Equal(0f, p.transform.position.y, 1);
		Trap trap = null;
		Level(r => trap = Game.Box("Trap", new Vector3(0, 0.5f, 1), Vector3.one).AddComponent<Trap>());
		Enter(trap, "OnCollisionEnter");
		Host.Frames(2);
		// Just after a trap hit a jump adds nothing: 3 frames of gravity (1 in Jump, 2 after) is
		// all that changes.
		vy = p.rigidbody.velocity.y;
		Jump();
		Host.Frames(2);
		Assert.Equal(vy - 3 * 0.02f * 9.81f, p.rigidbody.velocity.y, 2);
	}

	[Fact]
	public void HitAndDizzy () {
		Trap trap = null;
		Level(r => trap = Game.Box("Trap", new Vector3(0, 0.5f, 1), Vector3.one).AddComponent<Trap>());
		// A hit takes one point from the score and shows the drop coin; 1.2 s later the hit has
		// ended and the coin is hidden again.
		Registry.score = 2;
		Enter(trap, "OnCollisionEnter");
		Host.Frames(3);
		Assert.True(p.isHit);
		Assert.True(p.rigidbody.velocity.y > 10 && p.rigidbody.velocity.z < -5); // knocked up and back
		Assert.Equal(1, Registry.score);
		Assert.True(Registry.dropCoin.activeInHierarchy);
		Host.Seconds(1.2f);
		Assert.False(p.isHit);
		Assert.False(Registry.dropCoin.activeInHierarchy);
		// While dizzy the player can't run; DizzyOff brings back full speed.
		p.ExecuteCommand("DizzyOn");
		Assert.Equal(0f, Run(1, 5), 3);
		p.ExecuteCommand("DizzyOff");
		Assert.Equal(5f, Run(1, 2), 3);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BeeHitsHalfAsHighAndNoCoinAtZero () {
		Func<string, float> hit = kind => {
			Component by = null;
			Level(r => {
				if (kind == "Bee") {
					GameObject g = Game.Obj("Bee", new Vector3(0, 1, 3), "Bee");
					g.AddComponent<Rigidbody>().useGravity = false;
					g.AddComponent<Animator>();
					Bee bee = g.AddComponent<Bee>();
					bee.smart = new Bee.Smart(); // as the inspector fills it
					by = bee;
				} else by = Game.Box("Trap", new Vector3(0, 0.5f, 1), Vector3.one).AddComponent<Trap>();
			});
			Enter(by, kind == "Bee" ? "OnTriggerEnter" : "OnCollisionEnter");
			Host.Frames(2);
			// Adds one frame of gravity back onto the velocity, close to the speed the hit gave.
			return p.rigidbody.velocity.y + 0.02f * 9.81f;
		};
		float trap = hit("Trap");
		// A hit at a score of 0 leaves it at 0 and drops no coin.
		Assert.Equal(0, Registry.score);
		Assert.False(Registry.dropCoin.activeInHierarchy);
		Assert.Equal(trap / 2, hit("Bee"), 2);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void Checkpoints () {
		Level(r => { r.positions = Game.Obj("Positions").AddComponent<PlayerPosInSachta>(); Game.Obj("Input").AddComponent<SceneInput>(); });
		// Slot 0 holds the origin; Keypad1 moves the player to slot 1 and switches it to the X
		// axis.
		Assert.Equal(Vector3.zero, (Vector3)Registry.playerData[0]["position"]);
		Key("Keypad1");
		Assert.Equal((Vector3)Registry.playerData[1]["position"], p.transform.position);
		Assert.Equal("X", p.moveAxis);
		Key("KeypadPlus");
		Assert.Equal(2, Registry.activeSavePos);
		Assert.Equal((Vector3)Registry.playerData[2]["position"], p.transform.position);
		string log = Game.Log(() => Key("G"));
		Assert.Contains("playerData[index].Add (\"moveAxis\", \"X\");", log);
		// resetPlayerData puts the player back at the origin on the Z axis.
		p.resetPlayerData();
		Assert.Equal(Vector3.zero, p.transform.position);
		Assert.Equal("Z", p.moveAxis);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void HangSwingAndLetGo () {
		Rope rope = null;
		Level(r => rope = Trigger("Rope", new Vector3(0, 4, 1)).AddComponent<Rope>());
		Enter(rope);
		Assert.True(p.isHanging);
		Host.Seconds(1.5f);
		Assert.True(rope.inPosition);
		// After 1.5 s the player hangs 2 below the rope's position.
		Assert.Equal(new Vector3(0, 2, 1), p.transform.position);
		// Holding forward swings the rope out to its maxAngle.
		Run(1, 50);
		Assert.Equal(rope.maxAngle, rope.currentAngle, 3);
		Assert.True(p.transform.position.z > 1.9f); // swung forward with the rope
		// Clears the axis without stepping a frame, so the jump is not taken as a swing.
		Run(0, 0);
		Jump();
		Host.Frames(2);
		// Letting go unparents the player from the rope and sends it upward.
		Assert.False(p.isHanging);
		Assert.Null(p.transform.parent);
		Assert.True(p.rigidbody.velocity.y > 5);
		Enter(rope); // too soon
		Assert.False(p.isHanging);
		// After a further second the rope can be grabbed again.
		Host.Seconds(1);
		Enter(rope);
		Assert.True(p.isHanging);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void OneRopeAtATimeAndLedgesHoldStill () {
		Rope rope = null, other = null, edge = null;
		Level(r => {
			rope = Trigger("Rope", new Vector3(0, 4, 1)).AddComponent<Rope>();
			other = Trigger("Other", new Vector3(0, 4, 2)).AddComponent<Rope>();
			edge = Trigger("Edge", new Vector3(0, 2, 1), "edge").AddComponent<Rope>();
		});
		Enter(rope);
		Enter(other);  // a hanging player lets go first
		// The player stays on the first rope, and the second one is never activated.
		Assert.True(p.hangObj == rope.transform && !other.activated);
		Jump();
		// Two seconds to fall clear, past the wait before grabbing again seen in
		// HangSwingAndLetGo.
		Host.Seconds(2);
		Enter(edge);
		Host.Seconds(1);
		Run(-0.3f, 50);  // a weak push away from the ledge
		Assert.True(p.isOnEdge);
		// A ledge doesn't swing: its angle stays 0.
		Assert.Equal(0f, edge.currentAngle);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CameraFollowsAndZooms () {
		SmoothFollow2 follow = null;
		CameraController cam = null;
		Level(r => {
			follow = Game.Obj("Follower", new Vector3(0, 10, 10)).AddComponent<SmoothFollow2>(); follow.target = r.players[0].transform;
			cam = Camera.main.GetComponent<CameraController>();
			cam.target = null;  // left to the tag lookup
			cam.transform.eulerAngles = new Vector3(0, 270, 0);  // placed side-on: yaw, no pitch
		});
		Run(1, 100);
		Run(0, 50);
		Vector3 at = cam.transform.position - p.transform.position;
		Assert.True((at - new Vector3(12, 1.7f, 0)).magnitude < 0.01f); // beside the player, at its distance
		// The follower sits at the player's local point (0, 3, -3), to within 0.1.
		Assert.True((follow.transform.position - p.transform.TransformPoint(0, 3, -3)).magnitude < 0.1f);
		// Each zoom takes effect within a second: ZoomIn goes to 6, ZoomTo to 18 and ZoomOut back
		// to 12.
		cam.ExecuteCommand("ZoomIn");
		Host.Seconds(1);
		Assert.Equal(6f, cam.distance, 3);
		cam.ExecuteCommand("ZoomTo");
		Host.Seconds(1);
		Assert.Equal(18f, cam.distance, 3);
		cam.ExecuteCommand("ZoomOut");
		Host.Seconds(1);
		Assert.Equal(12f, cam.distance, 3);
		// A wall 6 to the side, between the player and the camera at 12; Game.Scene builds it the
		// way a load would.
		Game.Scene(() => Game.Box("Wall", p.transform.position + new Vector3(6, 0, 0), new Vector3(0.2f, 20, 20)));
		Host.Frame();
		// The camera is pulled in to about the wall's distance.
		Assert.InRange((cam.transform.position - p.transform.position).magnitude, 5.5f, 6.5f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MovingThePlayer () {
		ChangePosition jump = null, tween = null;
		CircleMovement circle = null;
		WindTube tube = null;
		TunnelTrigger tunnel = null;
		MovableObj platform = null;
		Level(r => {
			jump = Trigger("To", Vector3.zero).AddComponent<ChangePosition>();
			// An absolute target, so the player lands at z 20.
			jump.relativePosition = false;
			jump.newPosition = new Vector3(0, 0, 20);
			tween = Trigger("By", Vector3.zero).AddComponent<ChangePosition>();
			// A relative move of 3, tweened: from 20 to 23 in about 1.2 s, with the renderer
			// hidden while it runs.
			tween.newPosition = new Vector3(0, 0, 3);
			tween.tweenTarget = true;
			circle = Trigger("Circle", new Vector3(0, 5, 0)).AddComponent<CircleMovement>();
			circle.axis = CircleMovement.axisEnum.Z;
			tube = Trigger("Tube", Vector3.zero).AddComponent<WindTube>();
			tunnel = Trigger("Tunnel", Vector3.zero).AddComponent<TunnelTrigger>();
			platform = Game.Box("Platform", new Vector3(5, 1, 0), Vector3.one).AddComponent<MovableObj>();
			platform.gameObject.AddComponent<Rigidbody>().useGravity = false;
			r.players[0].AddComponent<Renderer>();
		});
		Enter(jump);
		Assert.Equal(20f, p.transform.position.z, 3);
		Enter(tween);
		Host.Frame();
		Assert.False(p.GetComponent<Renderer>().enabled);
		Host.Seconds(1.2f);
		Assert.Equal(23f, p.transform.position.z, 2);
		Assert.Equal("Player", p.tag);
		// Once the tween ends, the tag, renderer, gravity and solid collider are all back.
		Assert.True(p.GetComponent<Renderer>().enabled && p.rigidbody.useGravity && !p.collider.isTrigger);
		Enter(circle);
		float dz = p.transform.position.z - circle.transform.position.z;
		Host.Frames(10);
		// The circle holds the player as a child, so the offset is unchanged ten frames later;
		// leaving the trigger unparents it.
		Assert.Equal(dz, p.transform.position.z - circle.transform.position.z, 3); // rides along
		Enter(circle, "OnTriggerExit");
		Assert.Null(p.transform.parent);
		circle.axis = CircleMovement.axisEnum.X;
		circle.hMultiplier = 2;
		circle.degree = 89;
		Host.Frame();
		Assert.Equal(4f, circle.transform.position.y, 3);  // lowest point radius * vMultiplier below, where the gizmo marks it
		Enter(tube);
		// Inside the wind tube the player counts as in a tunnel and is pushed up.
		Host.Frames(3);
		Assert.True(p.isInTunnel && p.rigidbody.velocity.y > 5);
		Enter(tube, "OnTriggerExit");
		Assert.False(p.isInTunnel);
		// The tunnel is enabled by command, one frame before the player enters it.
		tunnel.ExecuteCommand("Enable");
		Host.Frame();
		Enter(tunnel);
		Assert.True(p.isInTunnel);
		Enter(tunnel, "OnTriggerExit");
		Assert.False(p.isInTunnel);
		// Leaving the tunnel clears the vertical velocity.
		Assert.Equal(0f, p.rigidbody.velocity.y);
		platform.escalatorSpeed = 1; // as its animation drives it
		Host.Frames(5);
		// With escalatorSpeed 1 the platform moves at 5; five frames of 0.02 s add 0.5, to x 5.5.
		Assert.Equal(5f, platform.rigidbody.velocity.x, 3);
		Assert.Equal(5f + 5 * 0.1f, platform.transform.position.x, 2);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void StrongestWindTubePushesUpToItsCap () {
		WindTube weak = null, strong = null;
		Level(r => {
			weak = Trigger("Weak", Vector3.zero).AddComponent<WindTube>();
			weak.acceleration = 50;
			strong = Trigger("Strong", Vector3.zero).AddComponent<WindTube>();
			strong.acceleration = 200;
		});
		// Both tubes hold the player, but only the stronger one counts: one frame gives 200 × 0.02
		// − 9.81 × 0.02, about 3.80.
		Enter(weak);
		Enter(strong);
		Host.Frame();
		Assert.Equal(200 * 0.02f - 9.81f * 0.02f, p.rigidbody.velocity.y, 3);
		// At 10 the tube adds nothing and only gravity acts, so its cap is no higher than 10.
		p.rigidbody.velocity = new Vector3(0, 10, 0);
		Host.Frame();
		Assert.Equal(10 - 9.81f * 0.02f, p.rigidbody.velocity.y, 3);
	}
}
