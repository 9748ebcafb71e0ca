/*
 * Checks the boss door, the clear door, the shutter, the select door, moving platforms and the
 * character-controller player, each built from plain GameObjects with the component under test.
 * Results are read from scene loads, Status flags and times, sprite colors and collider states,
 * and object positions after timed runs. The first test calls Fresh halfway through and rebuilds
 * the sound and the player, so its second half starts from clean state.
 */
using UnityEngine;
using Xunit;

// Doors, moving platforms and the character-controller player.
public class TrapTests : GameTest {
	[Fact]
	public void ShutterOpensAndBossAndClearDoorsPlayTheirJingleAndLoadTheirScene() {
		Scenes.Sound();
		PlayerController player = Scenes.Player(new Vector3(800, 400, 0));
		DoorBoss boss = Thing("door", "doorboss").AddComponent<DoorBoss>();
		boss.clearJingle = Host.Prefab("jingle");
		GameObject shutter = Thing("shutter", "shutter");
		shutter.AddComponent<Shutter>();
		// The shutter is destroyed one step after the player touches it. Touching the boss door
		// spawns the jingle clone. With Jump held for 4.6 s, "Aclear" loads and no shot has been
		// fired.
		Host.Trigger(player.gameObject, shutter);
		Host.Step();
		Assert.False(shutter);
		Host.Trigger(player.gameObject, boss.gameObject);
		Assert.Contains(Tagged("Untagged"), go => go.name == "jingle(Clone)");
		Input.SetButton("Jump", true);
		Host.Run(4.6f);
		Assert.Equal("Aclear", Application.loadedLevelName);
		Assert.Empty(Tagged("shot"));

		Fresh();
		Scenes.Sound();
		player = Scenes.Player(new Vector3(800, 400, 0));
		Thing("bgm", "bgm");
		DoorClear clear = Thing("door", "doorboss").AddComponent<DoorClear>();
		clear.clearJingle = Host.Prefab("jingle");
		clear.whitePlane = new GameObject("white");
		clear.whitePlane.AddComponent<exSprite>();
		clear.player = player.gameObject;
		Status.currentTime = 30;
		// The clear door sets FclearStage and stores the 30 s in easy slot 0. By 1.1 s the white
		// plane is fully opaque and the player is flying up faster than 1000. The bgm is gone by
		// 2.1 s, and "clear4" loads by 6.7 s.
		Host.Trigger(player.gameObject, clear.gameObject);
		Assert.True(Status.FclearStage);
		Assert.Equal(30, Status.bestTimeEasyAr[0]);
		Host.Run(1.1f);
		Assert.True(clear.whitePlane.GetComponent<exSprite>().color.a >= 0.99f);
		Assert.True(player.rigidbody.velocity.y > 1000);
		Host.Run(1);
		Assert.Null(GameObject.FindWithTag("bgm"));
		Host.Run(4.6f);
		Assert.Equal("clear4", Application.loadedLevelName);
	}

	[Fact]
	public void SelectDoorOpensForASeenEventOnly() {
		Status.eventCleared[5] = true;
		// Event 4 was not seen, so its door keeps the collider off and plays nothing. Event 5 was
		// seen, so its door enables the collider and plays its default animation.
		foreach (int index in new[] { 4, 5 }) {
			GameObject door = new GameObject("door");
			door.AddComponent<BoxCollider>().enabled = false;
			door.AddComponent<exSpriteAnimation>().defaultAnimation = "open";
			door.AddComponent<DoorSel>().index = index;
			Host.Step();
			Assert.Equal(index == 5, door.GetComponent<BoxCollider>().enabled);
			Assert.Equal(index == 5 ? "open" : null, door.GetComponent<exSpriteAnimation>().playing);
		}
	}

	[Fact]
	public void PlatformsMoveOnTheirPaths() {
		GameObject moveH = Thing("lift", "movingblock");
		moveH.AddComponent<MoveH>();
		moveH.AddComponent<MovingBlock>();
		Updown updown = Thing("bob", "Untagged", 0, 500).AddComponent<Updown>();
		Host.Run(1);
		// Updown is expected at 500 plus 100 times the sine of the elapsed time. MoveH gives a
		// velocity of 48/60 per step. The block is at x 160 at 3.5 s and is still there at 5 s. It
		// is back at 0 by 8.9 s.
		Assert.Equal(500 + Mathf.Sin(Time.time) * 100, updown.transform.position.y, 3);
		Assert.Equal(48 / 60f, moveH.GetComponent<MovingBlock>().vel.x, 3);
		Host.Run(2.5f);
		Assert.Equal(160, moveH.transform.position.x, 2);
		Host.Run(1.5f);
		Assert.Equal(160, moveH.transform.position.x, 2);
		Host.Run(3.9f);
		Assert.Equal(0, moveH.transform.position.x, 2);
	}

	[Fact]
	public void CharacterWalksJumpsFromTheGroundAndRidesBlocks() {
		GameObject go = new GameObject("cc");
		CharacterController cc = go.AddComponent<CharacterController>();
		go.AddComponent<PlayerControllerCC2>();
		Input.SetAxis("Horizontal", 1);
		Input.SetButton("Jump", true);
		// The first step is airborne and drops 0.05. The grounded step walks 100/60 along x and
		// jumps to 0.95. A 1/30 s airborne step reaches 2.75.
		Host.Step();
		Assert.Equal(-0.05f, go.transform.position.y, 3);
		cc.isGrounded = true;
		Host.Step();
		Assert.Equal(100 / 60f, go.transform.position.x, 3);
		Assert.Equal(0.95f, go.transform.position.y, 3);
		cc.isGrounded = false;
		Host.Step(1 / 30f);
		Assert.Equal(2.75f, go.transform.position.y, 3);
		GameObject block = Thing("block", "movingblock");
		// Landing on a movingblock from above parents the character to it. A side hit with normal
		// right leaves that parent in place.
		go.SendMessage("OnControllerColliderHit", new ControllerColliderHit { gameObject = block, normal = Vector3.up });
		Assert.Same(block.transform, go.transform.parent);
		go.SendMessage("OnControllerColliderHit", new ControllerColliderHit { gameObject = Thing("wall", "movingblock"), normal = Vector3.right });
		Assert.Same(block.transform, go.transform.parent);
	}
}
