/*
 * Tests bees, coins and score, the inventory, rotating and circling helpers, animation helpers and
 * the finish screen. Scenes are built through Game.Scene and Game.Level, and time is advanced
 * through Host. Trigger and collision events are simulated with SendMessage, passing the other
 * object's collider. The constructor resets the game before each test.
 */
using UnityEngine;
using Xunit;

public class EnemyTests {
	public EnemyTests () { Game.Reset(); }

	/// <summary>
	/// The coin has a trigger sphere collider and a child sphere set to spin about y with a timeSec
	/// of 2. The Coins test expects the spin to stay off until the coin becomes visible.
	/// </summary>
	static Coin MakeCoin (string name, Vector3 at) {
		GameObject go = Game.Obj(name, at), sphere = Game.Obj("Sphere", at);
		go.AddComponent<SphereCollider>().isTrigger = true;
		sphere.transform.parent = go.transform;
		sphere.AddComponent<Rotate>().timeSec = new Vector3(0, 2, 0);
		Coin c = go.AddComponent<Coin>();
		c.sphere = sphere;
		return c;
	}

	Bee MakeBee (Vector3 at, bool smart, bool withCoin = false) {
		Bee bee = null;
		Game.Scene(() => {
			GameObject go = Game.Obj("Bee", at, "Bee");
			go.AddComponent<Rigidbody>().useGravity = false;
			go.AddComponent<BoxCollider>().isTrigger = true;
			bee = go.AddComponent<Bee>();
			bee.smart = new Bee.Smart { enabled = smart };
			// The type is qualified with global:: because, inside this class, the simple name Bee
			// in an expression resolves to the Bee test method.
			bee._activeAxis = global::Bee.axisEnum.Z;
			// A coin that circles, parented to the bee and stored in bee.coin.
			// DizzyBeeDropsItsCoinOnceAndDies expects the bee to let go of it.
			if (withCoin) {
				Coin coin = MakeCoin("BeeCoin", at);
				coin.gameObject.AddComponent<CircularMovement>();
				coin.transform.parent = go.transform;
				bee.coin = coin.gameObject;
			}
		});
		return bee;
	}

	static void Touch (Component thing, Component other) { thing.SendMessage("OnTriggerEnter", other.collider); }

	[Fact]
	public void Bee () {
		BotCtrl player = Game.Level(typeof(MiestasScene));
		// The score starts at 2 so the drop to 1 when the player is hit can be seen.
		Registry.score = 2;
		Bee bee = MakeBee(new Vector3(0, 1, -3), true, true);
		GameObject coin = bee.coin;
		Host.Seconds(1);
		Assert.True(bee.smart.alert);
		Assert.NotEqual(new Vector3(0, 0, -3), bee.transform.position);
		player.transform.position = new Vector3(0, 0, -6);
		Host.Seconds(1);
		// After the player moves to z -6, the smart bee is expected to turn to a y angle of 90
		// within a second.
		Assert.Equal(90f, bee.transform.eulerAngles.y, 1);
		Touch(bee, player);
		Host.Frame();
		Assert.True(player.isHit);
		Assert.Equal(1, Registry.score);
		bee.ExecuteCommand("Dizzy");
		Host.Frame();
		Vector3 stunned = bee.transform.position;
		Host.Seconds(1);
		Assert.True(coin.activeInHierarchy);
		// Once dizzy, the bee is expected to end 2 up and 1 forward in z from where it was
		// stunned, with its coin still active.
		Assert.Equal(stunned + new Vector3(0, 2, 1), bee.transform.position);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void Coins () {
		BotCtrl player = Game.Level(typeof(MiestasScene));
		Coin coin = null;
		Game.Scene(() => coin = MakeCoin("Coin", new Vector3(2, 1, 0)));
		Rotate spin = coin.sphere.GetComponent<Rotate>();
		Host.Frame();
		// The spin runs only while the coin is visible. It is enabled a frame after
		// OnBecameVisible and disabled at once on OnBecameInvisible.
		Assert.False(spin.enabled);
		coin.SendMessage("OnBecameVisible");
		Host.Frame();
		Assert.True(spin.enabled);
		Assert.NotEqual(0f, coin.sphere.transform.eulerAngles.y);
		coin.SendMessage("OnBecameInvisible");
		Assert.False(spin.enabled);
		Touch(coin, player);
		Host.Seconds(0.5f);
		Assert.Equal(1, Registry.score);
		Assert.False(coin);
		Trap trap = null;
		Game.Scene(() => trap = Game.Box("Spikes", new Vector3(0, 0.5f, 1), Vector3.one).AddComponent<Trap>());
		Collision hit = new Collision { collider = player.collider };
		trap.SendMessage("OnCollisionEnter", hit);
		Host.Frame();
		// A trap hit at score 1 is expected to drop the score to 0 and show Registry.dropCoin for
		// less than 0.4 s.
		Assert.Equal(0, Registry.score);
		Assert.True(Registry.dropCoin.activeInHierarchy);
		Host.Seconds(0.4f);
		Assert.False(Registry.dropCoin.activeInHierarchy);
		Host.Seconds(1.5f);
		// A second hit at score 0 still marks the player hit, but no coin is shown.
		trap.SendMessage("OnCollisionEnter", hit);
		Host.Frame();
		Assert.True(player.isHit);
		Assert.False(Registry.dropCoin.activeInHierarchy);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void Inventory () {
		BotCtrl player = Game.Level(typeof(MiestasScene));
		Door door = null;
		GameObject spot = null, shelf = null;
		InventoryItem[] items = new InventoryItem[4];
		Game.Scene(() => {
			door = Game.Obj("Door").AddComponent<Door>();
			door.gameObject.AddComponent<CommandData>().position = new Vector3(0, 2, 0);
			spot = Game.Obj("Lock", new Vector3(5, 1, 0));
			shelf = Game.Obj("Shelf", new Vector3(3, 0, 0));
			for (int i = 0; i < 4; i++) {
				GameObject go = Game.Obj("Card" + i, new Vector3(3, 1, 0));
				go.transform.parent = shelf.transform;
				go.AddComponent<BoxCollider>().isTrigger = true;
				go.AddComponent<Rotate>().timeSec = new Vector3(0, 1, 0);
				items[i] = go.AddComponent<InventoryItem>();
			}
			items[0].pickUpTarget = door.gameObject;
			items[0].pickUpCommand = InventoryItem.commEnum.Open;
		});
		Host.Frames(10);
		foreach (InventoryItem item in items) Touch(item, player);
		Host.Seconds(1.2f);
		Inventory inv = player.GetComponent<Inventory>();
		Assert.Equal(2f, door.transform.position.y, 3);
		// Card 0 is expected to open the door, move under the player and stop rotating, while card
		// 3 stays on the shelf.
		Assert.Equal(player.transform, items[0].transform.parent);
		Assert.False(items[0].GetComponent<Rotate>().play);
		Assert.Equal(shelf.transform, items[3].transform.parent);
		// Use with a spot is expected to move the item onto the spot, put it back under the shelf
		// and restart its rotation.
		items[0].ExecuteCommand("Use", spot);
		Host.Frames(2);
		Assert.Equal(spot.transform.position, items[0].transform.position);
		Assert.Equal(shelf.transform, items[0].transform.parent);
		Assert.True(items[0].GetComponent<Rotate>().play);
		items[1].ExecuteCommand("Remove");
		Host.Frame();
		Assert.False(items[1]);
		Assert.False(inv.ItemExists(items[1].gameObject));
		Assert.True(inv.ItemExists(items[2].gameObject));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void RotatingAndCircling () {
		Rotate gear = null; CircularMovement circler = null; Trolley trolley = null; Test test = null; DieTimer timer = null;
		Game.Scene(() => {
			gear = Game.Obj("Gear").AddComponent<Rotate>();
			gear.timeSec = new Vector3(0, 0, 4);
			circler = Game.Obj("Circler", new Vector3(1, 1, 0)).AddComponent<CircularMovement>();
			GameObject cart = Game.Obj("Trolley");
			cart.AddComponent<Rigidbody>().useGravity = false;
			cart.AddComponent<AudioSource>();
			trolley = cart.AddComponent<Trolley>();
			trolley.wheel1 = Game.Obj("Wheel").AddComponent<Rotate>().gameObject;
			test = Game.Obj("Test", new Vector3(10, 0, 0)).AddComponent<Test>();
			timer = Game.Obj("Smoke").AddComponent<DieTimer>();
			timer.SecondsToDie = 1;
		});
		circler.UpdateInitPosition(Vector3.zero);
		trolley.rigidbody.velocity = new Vector3(1.2f, 0, 0);
		Host.Seconds(1);
		// timeSec.z 4 is expected to give 90° in one second, which is one turn per 4 s. The
		// trolley at speed 1.2 gives its wheel a period of 2.4 / 1.2 = 2 s, so after 1 s the wheel
		// has made half a turn and maps right to -right.
		Assert.Equal(90f, gear.transform.eulerAngles.z, 1);
		Assert.Equal(0.5f, circler.transform.position.magnitude, 3);
		Assert.Equal(-1f, (trolley.wheel1.transform.rotation * Vector3.right).x, 2);
		// The Test object is expected to keep its distance of 10 from the origin while still
		// moving.
		Assert.Equal(10f, test.transform.position.magnitude, 3);
		Assert.NotEqual(new Vector3(10, 0, 0), test.transform.position);
		Assert.True(timer);
		gear.ExecuteCommand("Stop");
		Host.Seconds(0.1f);
		Assert.False(timer);
		// After Stop, the gear gains only 1.8° in 0.1 s, compared with 9° at full speed.
		Assert.Equal(91.8f, gear.transform.eulerAngles.z, 1);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AnimationHelpers () {
		AnimLayerSwich face = null; AnimTriggers body = null; Collider jump = null;
		Game.Scene(() => {
			GameObject go = Game.Obj("Npc");
			go.AddComponent<Animator>().layerCount = 3;
			face = go.AddComponent<AnimLayerSwich>();
			face.emotion = 0.5f;
			body = Game.Obj("Hero").AddComponent<AnimTriggers>();
			body.gameObject.AddComponent<Animator>();
			jump = Game.Box("JumpTrigger", Vector3.zero, Vector3.one).collider;
		});
		Host.Frame();
		Animator anim = face.GetComponent<Animator>();
		// Layer 1 is expected at full weight and layer 2 at the emotion value of 0.5. Talk(false)
		// drops layer 1 to 0 by the next frame.
		Assert.Equal(1f, anim.GetLayerWeight(1));
		Assert.Equal(0.5f, anim.GetLayerWeight(2));
		face.Talk(false);
		Host.Frame();
		Assert.Equal(0f, anim.GetLayerWeight(1));
		body.SendMessage("OnTriggerEnter", jump);
		// The JumpDown flag is expected to follow entering and leaving the jump trigger.
		Assert.True(body.GetComponent<Animator>().GetBool("JumpDown"));
		body.SendMessage("OnTriggerExit", jump);
		Assert.False(body.GetComponent<Animator>().GetBool("JumpDown"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void FinishScreen () {
		FinishScreen screen = null;
		GameObject star = null, gold = null, slot = null;
		Game.Scene(() => {
			screen = Game.Obj("Finish").AddComponent<FinishScreen>();
			star = Game.Obj("Star", new Vector3(0, -5, 0));
			Game.Obj("Mesh").transform.parent = star.transform;
			star.transform.Find("Mesh").gameObject.AddComponent<Renderer>();
			gold = Game.Obj("Gold");
			gold.AddComponent<Renderer>();
			slot = Game.Obj("Slot");
			slot.AddComponent<Renderer>();
			screen.disabledPartsGold[0] = gold;
			screen.activeParts[0] = star;
			screen.inactiveParts[0] = slot;
			screen.activePartsPos[0] = new Vector3(0, 1, 0);
		});
		Host.Frame();
		Renderer starMesh = star.GetComponentsInChildren<Renderer>()[0];
		// The star mesh and gold renderers start hidden. MoveActiveParts shows the star at once,
		// the slot renderer goes off between 1.9 and 2.1 s, and the star ends at its set local
		// position.
		Assert.False(starMesh.enabled);
		Assert.False(gold.renderer.enabled);
		screen.MoveActiveParts();
		Assert.True(starMesh.enabled);
		Host.Seconds(1.9f);
		Assert.True(slot.renderer.enabled);
		Host.Seconds(0.2f);
		Assert.False(slot.renderer.enabled);
		Assert.Equal(new Vector3(0, 1, 0), star.transform.localPosition);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BeePathClosesAfterOnePeriod () {
		Bee bee = MakeBee(new Vector3(0, 1, 0), false);
		// The first 0.52 s lets the bee settle. The path is then expected to peak 2 higher after 3
		// s and return to the same y and z after 6 s.
		Host.Seconds(0.52f);
		Vector3 start = bee.transform.position;
		Host.Seconds(3);
		Assert.Equal(start.y + 2, bee.transform.position.y, 2);
		Host.Seconds(3);
		Assert.Equal(start.y, bee.transform.position.y, 3);
		Assert.Equal(start.z, bee.transform.position.z, 3);
	}

	[Fact]
	public void SmartBeeAlertsOnTargetTagAndCalms () {
		BotCtrl player = Game.Level(typeof(MiestasScene));
		Bee bee = MakeBee(new Vector3(0, 0.5f, -3), true);
		// A heightMultiplier of 0 keeps the bee at its starting height.
		bee.heightMultiplier = 0;
		GameObject crate = null;
		Game.Scene(() => crate = Game.Box("Crate", new Vector3(0, 0.5f, -1), Vector3.one));
		Host.Seconds(1);
		// No alert is expected while the crate is active, and an alert is expected within a frame
		// of hiding it.
		Assert.False(bee.smart.alert);
		crate.SetActive(false);
		Host.Frame();
		Assert.True(bee.smart.alert);
		player.transform.position = new Vector3(0, 0, 20);
		// Once the player moves far away, the alert is expected to last past 2.9 s and be gone by
		// 3.1 s.
		Host.Seconds(2.9f);
		Assert.True(bee.smart.alert);
		Host.Seconds(0.2f);
		Assert.False(bee.smart.alert);
	}

	[Fact]
	public void DizzyBeeDropsItsCoinOnceAndDies () {
		BotCtrl player = Game.Level(typeof(MiestasScene));
		Bee bee = MakeBee(new Vector3(0, 1, -3), false, true);
		GameObject coin = bee.coin;
		Host.Seconds(1);
		bee.ExecuteCommand("Dizzy");
		// The bee receives Dizzy twice, and the coin is expected to be dropped once: bee.coin
		// cleared and the coin unparented.
		bee.ExecuteCommand("Dizzy");
		Host.Frame();
		Assert.Null(bee.coin);
		Assert.Null(coin.transform.parent);
		Vector3 centre = bee.transform.position + new Vector3(0, 1.5f, 0);
		Host.Seconds(0.5f);
		// The loose coin is expected to circle at radius 0.5 around a point 1.5 above the bee.
		Assert.Equal(0.5f, (coin.transform.position - centre).magnitude, 3);
		Host.Seconds(4.4f);
		Assert.True(bee);
		Host.Seconds(0.2f);
		Assert.False(bee);
		Touch(coin.GetComponent<Coin>(), player);
		// A touch disables the coin's collider at once. The coin then flies for at least 0.42 s
		// and is gone on the following frame, adding 1 to the score.
		Assert.False(coin.collider.enabled);
		Host.Frame();
		Vector3 flying = coin.transform.position;
		Host.Seconds(0.42f);
		Assert.True(coin);
		Assert.NotEqual(flying, coin.transform.position);
		Host.Frame();
		Assert.False(coin);
		Assert.Equal(1, Registry.score);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ItemsStackAndRespace () {
		BotCtrl player = Game.Level(typeof(MiestasScene));
		GameObject[] items = new GameObject[3];
		Game.Scene(() => { for (int i = 0; i < 3; i++) items[i] = Game.Obj("Key" + i, new Vector3(5, 1, 0), "Key"); });
		Inventory inv = player.GetComponent<Inventory>();
		foreach (GameObject item in items) inv.AddItem(item);
		// Three keys are expected to stack at local y 1.75, 2.5 and 3.25 at half scale. After the
		// first is removed, it is back at scale 1 and the other two respace to 1.5 and 2.
		Assert.Equal(new[] { 1.75f, 2.5f, 3.25f }, System.Array.ConvertAll(items, i => i.transform.localPosition.y));
		Assert.Equal(0.5f, items[0].transform.localScale.x);
		inv.RemoveItem(items[0]);
		Assert.Equal(1f, items[0].transform.localScale.x);
		Assert.Equal(new[] { 1.5f, 2f }, new[] { items[1].transform.localPosition.y, items[2].transform.localPosition.y });
		Assert.False(inv.ItemExists(items[0]));
	}

	[Fact]
	public void TrolleyWheelPeriodAndSound () {
		Trolley trolley = null;
		Game.Scene(() => {
			trolley = Game.Obj("Trolley").AddComponent<Trolley>();
			trolley.gameObject.AddComponent<Rigidbody>().useGravity = false;
			trolley.gameObject.AddComponent<AudioSource>();
			trolley.wheel2 = Game.Obj("Wheel").AddComponent<Rotate>().gameObject;
		});
		Rotate wheel = trolley.wheel2.GetComponent<Rotate>();
		foreach (float v in new[] { 1.2f, -0.3f, 0.1f }) {
			trolley.rigidbody.velocity = new Vector3(v, 0, 0);
			Host.Frame();
			// The wheel period is expected to be 2.4 / v: 2 s at 1.2, -8 s at -0.3 (turning the
			// other way) and 24 s at 0.1. The rolling sound is expected at volume 1 except at 0.1,
			// where it is 0.
			Assert.Equal(2.4f / v, wheel.timeSec.z, 3);
			Assert.Equal(v == 0.1f ? 0f : 1f, trolley.audio.volume);
		}
	}
}
