/*
 * Builds a player through Scenes and then feeds it input, triggers and collisions through Host.
 * Each test checks shots, recoil velocity, hp, sprite state and scene loads. Hp starts at 34, so a
 * single hit shows up as a drop from that value. Tests that loop over cases call Fresh at the top
 * of each pass, so no pass sees another's Status fields, objects or log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The player, its shots and the pool they come from, and the camera that follows it.
public class PlayerTests : GameTest {
	/// <summary>
	/// A Sound object is made before the player, so shot and pickup sounds reach the log as "Play"
	/// lines. The single step lets the player's start-up code run before the test gives input.
	/// </summary>
	static PlayerController Player() {
		Scenes.Sound();
		PlayerController player = Scenes.Player(new Vector3(800, 400, 0));
		Host.Step();
		return player;
	}
	static string Shot(GameObject s) {
		// Takes dir from whichever of the three shot controllers is present. A shot with none of
		// them throws, because the last GetComponent returns null. Adding Vector3.zero turns any
		// -0 component into +0, so the text reads "(0, 500, 0)" and not "(-0, 500, 0)".
		Vector3 dir = s.GetComponent<ShotMController>()?.dir ?? s.GetComponent<ShotBController>()?.dir ?? s.GetComponent<ShotRController>().dir;
		return s.name + (dir + Vector3.zero);
	}

	[Fact]
	public void JumpFiresAimedShotsWithRecoil() {
		PlayerController player = Player();
		// Holding left and Jump for 0.34 s mirrors the sprite and fires one shot. That shot moves
		// left at 500, sits at z -2 and starts within 16 to 60 units left of the player's x of
		// 800. It pushes the player right at 200. Another 0.3 s gives a second shot and a second
		// shot1 sound.
		Input.SetAxis("Horizontal", -1);
		Input.SetButton("Jump", true);
		Host.Run(0.34f);
		Assert.Equal(-1, player.GetComponent<exSprite>().scale.x);
		GameObject shot = Tagged("shot").Single();
		Assert.Equal("shotM(-500, 0, 0)", Shot(shot));
		Assert.Equal(-2, shot.transform.position.z);
		Assert.InRange(shot.transform.position.x, 740, 784);
		Assert.Equal(new Vector3(200, 0, 0), player.rigidbody.velocity);
		Host.Run(0.3f);
		Assert.Equal(2, Tagged("shot").Length);
		Assert.Equal(2, Count("Play shot1"));
	}

	[Fact]
	public void EachShotTypeFromStatusFiresItsWay() {
		(string mode, string shots, float recoil)[] cases = {
			("shotM", "shotM(0, 500, 0)", -400), ("shotB", "shotB(0, 350, 0)", -560),
			("shotT", "shotM(0, 500, 0) shotT(0, -500, 0)", -300), ("shotR", "shotR(0, 400, 0)", -400),
		};
		// Each mode aims up. shotT fires a downward shot as well as the upward shot. The recoil
		// pushes the player down by an amount set by the mode: -300 for shotT, -400 for shotM and
		// shotR, and -560 for shotB.
		foreach (var c in cases) {
			Fresh();
			Status.shotmode = c.mode;
			PlayerController player = Player();
			Input.SetAxis("Vertical", 1);
			Input.SetButton("Jump", true);
			Host.Run(0.34f);
			Assert.Equal(c.shots, string.Join(" ", Tagged("shot").Select(Shot)));
			Assert.Equal(c.recoil, player.rigidbody.velocity.y, 3);
		}
	}

	[Fact]
	public void TreasureGivesItsShotOrLifeAndShowsItsIcon() {
		PlayerController player = Player();
		GameObject[] icons = Enumerable.Range(0, 5).Select(i => Scenes.Prefab<exSprite>("icon" + i, "icon")).ToArray();
		foreach (GameObject icon in icons) icon.AddComponent<Iconpop>();
		Takara shotR = Thing("box", "takara", 100, 100).AddComponent<Takara>();
		shotR.type = "shotR";
		shotR.icon = icons;
		// The box is at (100, 100) and the icon is expected at (116, 124). shotR picks icons[2]
		// and life picks icons[4]. After 0.5 s the box is gone: Unity's bool conversion is false
		// for a destroyed object. The icon has risen to between 170 and 180, and it is gone 1.1 s
		// later.
		Host.Trigger(player.gameObject, shotR.gameObject);
		GameObject shown = Tagged("icon").Single();
		Assert.Equal("icon2(Clone)", shown.name);
		Assert.Equal(new Vector3(116, 124, 0), shown.transform.position);
		Host.Run(0.5f);
		Assert.Equal("shotR", Status.shotmode);
		Assert.Equal(1, Count("Play takara"));
		Assert.False(shotR);
		Assert.InRange(shown.transform.position.y, 170, 180);
		Host.Run(1.1f);
		Assert.False(shown);
		Status.hp = 20;
		Takara life = Thing("box", "takara").AddComponent<Takara>();
		life.type = "life";
		life.icon = icons;
		// A life box raises hp from 20 to 25. The shot mode picked up earlier stays, so the next
		// shot is a shotR.
		Host.Trigger(player.gameObject, life.gameObject);
		Host.Step();
		Assert.Equal(25, Status.hp);
		Assert.Equal("icon4(Clone)", Tagged("icon").Single().name);
		Input.SetButton("Jump", true);
		Host.Run(0.3f);
		Assert.Equal("shotR", Tagged("shot").Single().name);
	}

	[Fact]
	public void ContactDamageDependsOnTheModeAndBlinks() {
		foreach (int mode in new[] { 0, 1 }) {
			Fresh();
			Status.gameMode = mode;
			PlayerController player = Player();
			// An enemy hit takes 34 to 33 and turns the sprite red. A second hit at once costs
			// nothing. After 2.5 s, bosshit costs 2 in mode 0 and 3 in mode 1, and a damage tile
			// costs 3 or 5 and knocks the player to (200, 200). Once Fbossliving is cleared,
			// bosshit costs nothing.
			Host.Collide(player.gameObject, Thing("a", "enemy"), Vector3.up);
			Assert.Equal(33, Status.hp);
			Assert.Equal(Color.red, player.GetComponent<exSprite>().color);
			Host.Collide(player.gameObject, Thing("a", "enemy"), Vector3.up);
			Assert.Equal(33, Status.hp);
			Host.Run(2.5f);
			Host.Collide(player.gameObject, Thing("part", "bosshit"), Vector3.right);
			Assert.Equal(mode == 0 ? 31 : 30, Status.hp);
			Host.Run(2.5f);
			Host.Collide(player.gameObject, Thing("toge", "damage"), Vector3.up);
			Assert.Equal(mode == 0 ? 28 : 25, Status.hp);
			Assert.Equal(new Vector3(200, 200, 0), player.rigidbody.velocity);
			Host.Run(2.5f);
			Status.Fbossliving = false;
			Host.Collide(player.gameObject, Thing("part", "bosshit"), Vector3.right);
			Assert.Equal(mode == 0 ? 28 : 25, Status.hp);
		}
	}

	[Fact]
	public void SwallowedPlayerStrugglesFree() {
		PlayerController player = Player();
		GameObject big = ObjectCacheModule.OCInstantiate(Scenes.Enemy<EnemyA>("enemyD", "enemyBig"), new Vector3(820, 400, 0), Quaternion.identity);
		Host.Step();
		// The seed is fixed so that the random draws made during the swallow are the same on each
		// run.
		Random.seed = 0;
		// Being swallowed costs 1 hp, deactivates the big enemy, plays its "M" animation and swaps
		// to the sphere collider. By 2.5 s it has cost 2 more.
		Host.Collide(player.gameObject, big, Vector3.right);
		Assert.Equal(33, Status.hp);
		Assert.False(big.active);
		Assert.Equal("enemyDM", player.GetComponent<exSpriteAnimation>().playing);
		Assert.True(player.GetComponent<SphereCollider>().enabled);
		Host.Run(2.5f);
		Assert.Equal(31, Status.hp);
		// Seven taps leave the player held and the eighth frees it. Once free, the player runs
		// "playerR" on the box collider again.
		for (int i = 0; i < 7; i++) Tap("Jump");
		Assert.True(player.GetComponent<SphereCollider>().enabled);
		Tap("Jump");
		Host.Step();
		Assert.Equal("playerR", player.GetComponent<exSpriteAnimation>().playing);
		Assert.True(player.GetComponent<BoxCollider>().enabled);
		Assert.False(player.GetComponent<SphereCollider>().enabled);
	}

	[Fact]
	public void DeathBlinksOutToTheBadEndOfWhatKilled() {
		(string tag, string bad)[] cases = { ("enemy", "bad01"), ("enemyBig", "bad05") };
		foreach (var c in cases) {
			Fresh();
			// hp 0 against an enemy or hp 2 against an enemyBig is expected to kill. After 2.5 s
			// the player is dead, the bgm object is destroyed and the bad end named by the
			// killer's tag is chosen. No level loads within 6.5 s. By 10.5 s the sprite is clear
			// and that bad end has loaded.
			Status.hp = c.tag == "enemy" ? 0 : 2;
			PlayerController player = Player();
			GameObject killer = ObjectCacheModule.OCInstantiate(Scenes.Enemy<EnemyA>("enemyD", c.tag), new Vector3(820, 400, 0), Quaternion.identity);
			Thing("bgm", "bgm");
			Random.seed = 0;
			Host.Collide(player.gameObject, killer, Vector3.right);
			Host.Run(2.5f);
			Assert.True(Status.Fdead);
			Assert.Null(GameObject.FindWithTag("bgm"));
			Assert.Equal(c.bad, Status.badTarget);
			Host.Run(4);
			Assert.Null(Application.loadedLevelName);
			Host.Run(4);
			Assert.Equal(Color.clear, player.GetComponent<exSprite>().color);
			Assert.Equal(c.bad, Application.loadedLevelName);
		}
	}

	[Fact]
	public void KeysToggleThePortraitAndFullScreenAndRestart() {
		Status.currentStage = "A01E";
		Player();
		// "9" hides the portrait, "f" turns on full screen and "r" reloads the stage named in
		// Status.currentStage.
		TapKey("9");
		TapKey("f");
		Assert.False(Status.FstandVisible);
		Assert.True(Screen.fullScreen);
		TapKey("r");
		Assert.Equal("A01E", Application.loadedLevelName);
	}

	[Fact]
	public void WaterSplashesAndDrags() {
		PlayerController player = Player();
		GameObject water = Thing("water", "water");
		player.rigidbody.velocity = new Vector3(0, -100, 0);
		// An Enter followed by a Stay with a downward velocity sets drag 3 on the next step.
		// Within 0.1 s one inWater sound plays and a splash object exists, and drag is 0.5.
		Host.Trigger(player.gameObject, water);
		Host.Trigger(player.gameObject, water, "Stay");
		Host.Step();
		Assert.Equal(3, player.rigidbody.drag);
		Host.Run(0.1f);
		Assert.Equal(1, Count("Play inWater"));
		Assert.Contains(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "splash(Clone)");
		Assert.Equal(0.5f, player.rigidbody.drag);
	}

	[Fact]
	public void CoreTakesDamageInsideWallsAndGas() {
		foreach (int mode in new[] { 0, 1 }) {
			Fresh();
			Status.gameMode = mode;
			PlayerController player = Player();
			GameObject core = new GameObject("core");
			core.AddComponent<PlayerCore>().player = player.gameObject;
			// A wall staying on the core costs 5 hp in mode 0 and 10 in mode 1. Gas costs 1 in
			// either mode and switches the player to "playerR1".
			Host.Trigger(core, Thing("wall", "block"), "Stay");
			Assert.Equal(mode == 0 ? 29 : 24, Status.hp);
			Host.Run(2.5f);
			Status.hp = 20;
			Host.Trigger(core, Thing("gas", "gas"));
			Assert.Equal(19, Status.hp);
			Host.Step();
			Assert.Equal("playerR1", player.GetComponent<exSpriteAnimation>().playing);
		}
	}
}
