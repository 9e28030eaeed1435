using UnityEngine;
using Xunit;

public class CommandTests {
	public CommandTests () { Game.Reset(); }

	[Fact]
	public void CommandDispatch () {
		Door door = null;
		Game.Scene(() => {
			door = Game.Obj("Door").AddComponent<Door>();
			door.gameObject.AddComponent<CommandData>().position = new Vector3(0, 2, 0);
		});
		Host.Frame();
		string log = Game.Log(() => { door.ExecuteCommand("Open"); door.ExecuteCommand("Fly"); });
		Assert.Contains("There's no 'Fly' command in Door", log);
		Host.Seconds(1.2f);
		Assert.Equal(2f, door.transform.position.y, 3);
	}
}
