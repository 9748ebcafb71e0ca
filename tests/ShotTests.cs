/*
 * Creates shots through ObjectCacheModule so that a shot that ends returns to the pool, and
 * reactivates when the pool hands it out again. The tests then trigger or collide each shot with
 * tagged things and read its active flag, the log, and the objects left in the scene. The camera
 * test moves the player by hand and checks the camera position, the portrait side flags and the
 * damage dealt outside the map.
 */
using UnityEngine;
using Xunit;

// Shots and the pool they come from, break blocks, and the camera.
public class ShotTests : GameTest {
	static GameObject Shot<T>(string name) where T : Component, new() {
		// Every shot is made from a fresh prefab tagged "shot" and placed at (10, 10) by the pool.
		return ObjectCacheModule.OCInstantiate(Scenes.Prefab<T>(name, "shot"), new Vector3(10, 10, 0), Quaternion.identity);
	}
	static GameObject Breakblock(string name) {
		GameObject block = Thing(name, "breakblock");
		block.AddComponent<Breakblock>().breakobj = Host.Prefab("debris");
		return block;
	}

	[Fact]
	public void EndedShotGoesBackToThePoolAndIsReused() {
		GameObject a = Shot<ShotMController>("shotM");
		GameObject prefab = (GameObject)ObjectCache.target["shotM"];
		Host.Step();
		// After one step the shot has moved down by 1/60 and been pushed to z -2. Hitting an enemy
		// deactivates it.
		Assert.Equal(new Vector3(10, 10 - 1 / 60f, -2), a.transform.position);
		Host.Trigger(a, Thing("e", "enemy"));
		Assert.False(a.active);
		// While a is inactive the pool hands it back, reactivated at the new spot and again at z
		// -2. A further request made while a is active gives a different object.
		GameObject b = ObjectCacheModule.OCInstantiate(prefab, new Vector3(50, 60, 0), Quaternion.identity);
		Assert.Same(a, b);
		Assert.True(b.active);
		Assert.Equal(new Vector3(50, 60, -2), b.transform.position);
		Assert.NotSame(a, ObjectCacheModule.OCInstantiate(prefab, Vector3.zero, Quaternion.identity));
	}

	[Fact]
	public void ShotMEndsOnWhatItHitsAndHitsWormsAndBreakBlocks() {
		Scenes.Sound();
		// Each of the seven tags ends a shotM. Two of the seven targets log the missing-receiver
		// line for Hit. Within 0.1 s the ice block has played "ice", been destroyed and left a
		// debris clone.
		foreach (string tag in new[] { "block", "damage", "enemyBig", "bosshit", "warm", "warmhead", "breakblock" }) {
			GameObject shot = Shot<ShotMController>("shotM");
			Host.Trigger(shot, tag == "breakblock" ? Breakblock("iceblock") : Thing(tag, tag));
			Assert.False(shot.active);
		}
		Assert.Equal(2, Count("SendMessage Hit has no receiver!"));
		Host.Run(0.1f);
		Assert.Equal(1, Count("Play ice"));
		Assert.Null(GameObject.FindWithTag("breakblock"));
		Assert.Contains(Tagged("Untagged"), go => go.name == "debris(Clone)");
	}

	[Fact]
	public void ShotBBreaksThroughAndShotRBounces() {
		Scenes.Sound();
		GameObject b = Shot<ShotBController>("shotB");
		Host.Step();
		// A shotB passes through the ivy block and stays active for 1.8 s, and is inactive by 2 s.
		Host.Trigger(b, Breakblock("ivy"));
		Host.Run(1.8f);
		Assert.True(b.active);
		Assert.Equal(1, Count("Play ivy"));
		Host.Run(0.2f);
		Assert.False(b.active);
		GameObject r = Shot<ShotRController>("shotR");
		r.GetComponent<ShotRController>().dir = new Vector3(-400, 0, 0);
		// Hitting a wall with normal right turns the shotR's x direction from -400 to 400 and
		// plays "reflect". The shot is still active at 3.9 s and inactive by 4.1 s.
		Host.Collide(r, Thing("wall", "block"), Vector3.right);
		Assert.Equal(new Vector3(400, 0, 0), r.GetComponent<ShotRController>().dir);
		Host.Run(3.9f);
		Assert.True(r.active);
		Assert.Equal(1, Count("Play reflect"));
		Host.Run(0.2f);
		Assert.False(r.active);
	}

	[Fact]
	public void CameraFollowsWithinTheMapAndHurtsOutside() {
		Scenes.Sound();
		PlayerController player = Scenes.Player(new Vector3(800, 400, 0));
		GameObject camera = new GameObject("camera");
		camera.AddComponent<CameraMove>();
		Host.Step();
		// With the player at (800, 400), the camera sits 0.25 below and left of it at z -500.
		// Moving the player to x 1100 only brings the camera to x 859.75. Along the way the
		// portrait flips sides, and standSideChanged is set.
		Assert.Equal(new Vector3(799.75f, 399.75f, -500), camera.transform.position);
		player.transform.position = new Vector3(1100, 420, 0);
		Host.Step();
		Assert.Equal(new Vector3(859.75f, 399.75f, -500), camera.transform.position);
		Assert.False(Status.standCurrentsideR);
		Assert.True(Status.standSideChanged);
		player.transform.position = new Vector3(100, 1500, 0);
		Host.Step();
		Assert.Equal(new Vector3(639.75f, 1239.75f, -500), camera.transform.position);
		Assert.True(Status.standCurrentsideR);
		Assert.Equal(34, Status.hp);
		// A player at x -10, which lies outside the map, loses 10 hp, taking it from 34 to 24. The
		// boss camera makes the same cut at y -300, from 24 to 14.
		player.transform.position = new Vector3(-10, 400, 0);
		Host.Step();
		Assert.Equal(24, Status.hp);
		Destroy(camera);
		new GameObject("bosscamera").AddComponent<CameraMoveBoss>();
		player.transform.position = new Vector3(1000, 400, 0);
		Host.Step();
		Assert.False(Status.standCurrentsideR);
		Host.Run(2.5f);
		player.transform.position = new Vector3(1000, -300, 0);
		Host.Step();
		Assert.Equal(14, Status.hp);
	}
	static void Destroy(GameObject go) {
		// The step lets the destroy take effect, so the old camera is gone before the boss camera
		// runs.
		Object.Destroy(go);
		Host.Step();
	}
}
