/*
 * Tests the enemy, spawner and boss scripts in the scripted host: each test builds a small scene
 * with the Scenes and Thing helpers, advances time with Host.Step and Host.Run, delivers triggers
 * and collisions through Host, then checks component state, active tagged objects and counts of
 * reported sounds. Enemies come from Spawn, which goes through ObjectCacheModule, so a killed
 * enemy can be handed out again. Boss builds the whole boss fight per call, and
 * BossPatternDrivesItsPartsByMode calls Fresh before each mode's build.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Enemies, the spawners that make them, and the boss.
public class EnemyTests : GameTest {
	/// <summary>
	/// Every enemy appears at x 800; the pool test relies on OCInstantiate giving back the same
	/// object once that enemy has been shot and deactivated.
	/// </summary>
	static GameObject Spawn<T>(string name, float y = 0, string tag = "enemy") where T : Component, new() {
		return ObjectCacheModule.OCInstantiate(Scenes.Enemy<T>(name, tag), new Vector3(800, y, 0), Quaternion.identity);
	}

	[Fact]
	public void ShotKillsEachEnemyBackToThePool() {
		Scenes.Sound();
		GameObject[] enemies = { Spawn<EnemyA>("a"), Spawn<EnemyC>("c"), Spawn<EnemyE>("e"), Spawn<EnemyCBoss2>("c2"), Spawn<EnemyEBoss3>("e3") };
		Host.Step();
		foreach (GameObject enemy in enemies) {
			// A trigger from a shot-tagged object deactivates each kind at once, before any
			// further frame runs.
			Host.Trigger(enemy, Thing("shot", "shot"));
			Assert.False(enemy.active);
			Host.Run(0.1f);
		}
		// One enemyDead1 sound per kill, counted from the "Play <clip>" text that AudioSource.Play
		// reports.
		Assert.Equal(5, Count("Play enemyDead1"));
		Assert.Same(enemies[0], Spawn<EnemyA>("a"));
	}

	[Fact]
	public void EnemiesDragInWaterAreSwallowedAndNameTheirBadEnd() {
		Scenes.Sound();
		foreach (GameObject enemy in new[] { Spawn<EnemyA>("a"), Spawn<EnemyC>("c"), Spawn<EnemyE>("e") }) {
			Host.Step();
			// One Stay event in water lifts drag to 6 for the next step; with no further Stay the
			// step after puts it back to 2.
			Host.Trigger(enemy, Thing("water", "water"), "Stay");
			Host.Step();
			Assert.Equal(6, enemy.rigidbody.drag);
			Host.Step();
			Assert.Equal(2, enemy.rigidbody.drag);
			// Each small enemy names bad01 as its bad end, and Marunomi swallows it by
			// deactivating it; the boss variants below name bad03 and bad09.
			enemy.SendMessage("SetBadTarget");
			Assert.Equal("bad01", Status.badTarget);
			enemy.SendMessage("Marunomi");
			Assert.False(enemy.active);
		}
		GameObject c2 = Spawn<EnemyCBoss2>("c2"), e3 = Spawn<EnemyEBoss3>("e3");
		c2.SendMessage("SetBadTarget");
		Assert.Equal("bad03", Status.badTarget);
		e3.SendMessage("SetBadTarget");
		Assert.Equal("bad09", Status.badTarget);
		// Spike contact and a Dead message deactivate the boss variants too, yet unlike a shot
		// they play no enemyDead1.
		Host.Collide(c2, Thing("spike", "damage"), Vector3.up);
		e3.SendMessage("Dead");
		Assert.False(c2.active || e3.active);
		Host.Run(0.1f);
		Assert.Equal(0, Count("Play enemyDead1"));
	}

	[Fact]
	public void EnemiesMoveByTheirOwnForcesAndMagmaChasesThePlayer() {
		Scenes.Sound();
		Scenes.Player(new Vector3(800, 400, 0));
		GameObject a = Spawn<EnemyA>("a"), c = Spawn<EnemyC>("c"), e = Spawn<EnemyE>("e"), c2 = Spawn<EnemyCBoss2>("c2"),
			e3 = Spawn<EnemyEBoss3>("e3"), magma = Spawn<Fmagma>("m"), liquid = Spawn<Liquid>("l");
		Host.Step();
		Assert.Equal(new Vector3(0, 900, 0), magma.GetComponent<ConstantForce>().force);
		Assert.Equal(new Vector3(0, 900, 0), liquid.GetComponent<ConstantForce>().force);
		Assert.NotEqual(Vector3.zero, e.GetComponent<ConstantForce>().relativeForce);
		Assert.NotEqual(Vector3.zero, e3.GetComponent<ConstantForce>().relativeForce);
		// c2 starts with a velocity of length 400: 221.88² + 332.82² ≈ 49230 + 110769 ≈ 160000,
		// each part checked to one decimal place.
		Assert.Equal(221.88f, c2.rigidbody.velocity.x, 1);
		Assert.Equal(332.82f, c2.rigidbody.velocity.y, 1);
		Assert.Equal(Vector3.zero, a.GetComponent<ConstantForce>().relativeForce);
		// EnemyA's relative force is zero at first and turns positive in y only after about five
		// seconds.
		Host.Run(5.1f);
		Assert.InRange(a.GetComponent<ConstantForce>().relativeForce.y, 0.001f, 1000);
		Host.Run(2);
		// Two seconds later EnemyC moves at speed 2000, to the nearest whole unit.
		Assert.Equal(2000, c.rigidbody.velocity.magnitude, 0);
	}

	[Fact]
	public void LiquidAndGasSwellDriftAndPop() {
		Scenes.Sound();
		Scenes.Player(new Vector3(800, 400, 0));
		GameObject gas = Spawn<Gas>("g", 100, "gas");
		Host.Step();
		Host.Step();
		// Gas grows: scale x is between 0.1 and 0.5 after two steps and reaches 1 to 1.2 after
		// another 0.3 s.
		Assert.InRange(gas.GetComponent<exSprite>().scale.x, 0.1f, 0.5f);
		Host.Run(0.3f);
		Assert.InRange(gas.GetComponent<exSprite>().scale.x, 1, 1.2f);
		Assert.Equal(100, gas.GetComponent<ConstantForce>().force.y);
		Host.Trigger(gas, Thing("shot", "shot"));
		Host.Run(0.3f);
		Assert.False(gas.active);
		Assert.Equal(1, Count("Play gas"));
		// A shot pops liquid only in mode 0; in mode 1 it stays active, so the gas sound count
		// rises from 1 to just 2.
		foreach (int mode in new[] { 1, 0 }) {
			Status.gameMode = mode;
			GameObject liquid = Spawn<Liquid>("l");
			Host.Step();
			Host.Trigger(liquid, Thing("shot", "shot"));
			Host.Run(0.3f);
			Assert.Equal(mode == 1, liquid.active);
		}
		Assert.Equal(2, Count("Play gas"));
		// A liquid handed out again from the cache starts at full scale, not at the size it had
		// grown to.
		Assert.Equal(Vector2.one, Spawn<Liquid>("l").GetComponent<exSprite>().scale);
	}

	[Fact]
	public void IcicleShakesWhenThePlayerPassesThenFallsAndBreaks() {
		Scenes.Sound();
		PlayerController player = Scenes.Player(new Vector3(800, 400, 0));
		GameObject ice = Thing("turara", "Untagged", 100, 500);
		ice.AddComponent<Rigidbody>();
		ice.AddComponent<Turara>().turaraBreak = Host.Prefab("shards");
		GameObject below = Thing("below", "turara", 100, 400);
		// The parent setter keeps world position, so this child stays at y 400, 100 below the
		// icicle; the player touching it starts the shake.
		below.transform.parent = ice.transform;
		Host.Step();
		Host.Trigger(player.gameObject, below);
		// Shaking moves the icicle 4 units right of its start at x 100.
		Assert.Equal(104, ice.transform.position.x);
		Host.Run(0.5f);
		// Asleep during the shake; awake again 0.8 s after the touch, which is when it falls.
		Assert.True(ice.rigidbody.IsSleeping());
		Host.Run(0.3f);
		Assert.False(ice.rigidbody.IsSleeping());
		Host.Collide(ice, Thing("floor", "block"), Vector3.up);
		Host.Run(0.1f);
		// Landing on a block plays the ice sound, destroys the icicle and leaves a shards clone.
		Assert.Equal(1, Count("Play ice"));
		Assert.False(ice);
		Assert.Contains(Tagged("Untagged"), go => go.name == "shards(Clone)");
	}

	[Fact]
	public void FireJumpsInArcsAndPusherGoesOutAndBack() {
		Fire fire = Thing("fire", "damage", 100, 100).AddComponent<Fire>();
		fire.dx = 2;
		Pusher pusher = Thing("pusher", "damage", 500, 100).AddComponent<Pusher>();
		Host.Run(1);
		// After 1 s the fire with dx 2 is about 32 right and 191 up of its start and the pusher
		// about 31 out; by 2.5 s the fire is back at its start, and by 3.5 s the pusher is back at
		// x 500.
		Assert.InRange(fire.transform.position.x, 131, 133);
		Assert.InRange(fire.transform.position.y, 291, 292);
		Assert.InRange(pusher.transform.position.x, 531, 532);
		Host.Run(1.5f);
		Assert.Equal(new Vector3(100, 100, 0), fire.transform.position);
		Assert.InRange(pusher.transform.position.x, 515, 518);
		Host.Run(1);
		Assert.Equal(500, pusher.transform.position.x);
	}

	[Fact]
	public void SpawnerMakesEnemiesEveryFreqUntilMaxnumThenIsGone() {
		Scenes.Sound();
		EnemyGenarater spawner = Thing("spawner", "Untagged", 100, 100).AddComponent<EnemyGenarater>();
		spawner.maxnum = 3;
		spawner.enemy = new[] { Scenes.Enemy<EnemyA>("a") };
		// No enemy before 1.95 s, one by 2.05 s, placed 12 to 20 right of and 28 to 36 above the
		// spawner.
		Host.Run(1.95f);
		Assert.Empty(Tagged("enemy"));
		Host.Run(0.1f);
		GameObject first = Tagged("enemy").Single();
		Assert.InRange(first.transform.position.x, 112, 120);
		Assert.InRange(first.transform.position.y, 128, 136);
		Host.Trigger(first, Thing("shot", "shot"));
		// The next spawn hands back the shot enemy from the pool, so there is still only one; the
		// third spawn a second later makes two and removes the spawner, as maxnum is 3.
		Host.Run(1);
		Assert.Same(first, Tagged("enemy").Single());
		Assert.True(spawner);
		Host.Run(1);
		Assert.Equal(2, Tagged("enemy").Length);
		Assert.False(spawner);
	}

	[Fact]
	public void LiquidSpawnerWaitsForThePlayerAndTheOthersDoNot() {
		Scenes.Sound();
		PlayerController player = Scenes.Player(new Vector3(800, 400, 0));
		LiquidGenarater liquid = new GameObject("l").AddComponent<LiquidGenarater>();
		liquid.enemy = new[] { Scenes.Enemy<Liquid>("l", "liquid") };
		new GameObject("g").AddComponent<GasGenarater>().enemy = new[] { Scenes.Enemy<Gas>("g", "gas") };
		new GameObject("m").AddComponent<FmagmaGenarater>().enemy = new[] { Scenes.Enemy<Fmagma>("m", "magma") };
		// Gas and magma spawners each make one object within 1.1 s on their own; the liquid
		// spawner makes none until the player touches it.
		Host.Run(1.1f);
		Assert.Empty(Tagged("liquid"));
		Assert.Single(Tagged("gas"));
		Assert.Single(Tagged("magma"));
		Host.Trigger(player.gameObject, liquid.gameObject);
		Host.Run(1.1f);
		Assert.Single(Tagged("liquid"));
	}

	static Boss3 Boss() {
		Scenes.Sound();
		Thing("bgm", "bgm");
		GameObject manager = Scenes.Inactive("manager");
		BossManagerA bossManager = manager.AddComponent<BossManagerA>();
		bossManager.bgm = Scenes.Prefab<AudioSource>("bossbgm", "bgm");
		bossManager.bgm.GetComponent<AudioSource>().clip = new AudioClip("bossbgm");
		bossManager.bossdeadSe = Host.Prefab("deadse");
		bossManager.exitroot = new GameObject("exit");
		new GameObject("block").AddComponent<Exitblock>().transform.parent = bossManager.exitroot.transform;
		// The manager and the boss are filled in while inactive and switched on last, since
		// turning active on is what runs Host.Awake.
		manager.active = true;
		GameObject go = Scenes.Inactive("boss");
		Boss3 boss = go.AddComponent<Boss3>();
		boss.manager = manager;
		boss.boss1eye = Thing("eye", "bosshit");
		boss.boss1eye.AddComponent<exSpriteAnimation>().defaultAnimation = "eye";
		boss.boss1eye.AddComponent<Boss1eye>().boss = go;
		GameObject enemy = Scenes.Enemy<EnemyCBoss2>("e2"), warm = Host.Prefab("warm");
		// Four children of the boss, each a Boss2p sharing the same enemy and warm prefabs, become
		// its four parts.
		GameObject[] parts = Enumerable.Range(0, 4).Select(i => {
			GameObject part = new GameObject("part" + i);
			part.transform.parent = go.transform;
			part.AddComponent<exSprite>();
			part.AddComponent<exSpriteAnimation>();
			part.AddComponent<Boss2p>().enemy = enemy;
			part.GetComponent<Boss2p>().warm = warm;
			return part;
		}).ToArray();
		boss.boss1pL = parts[0];
		boss.boss1pR = parts[1];
		boss.boss2pL = parts[2];
		boss.boss2pR = parts[3];
		go.active = true;
		return boss;
	}

	[Fact]
	public void BossPatternDrivesItsPartsByMode() {
		foreach (int mode in new[] { 0, 1 }) {
			Fresh();
			Status.gameMode = mode;
			Boss3 boss = Boss();
			// By 2.9 s there are no enemies yet but the bgm object has been swapped for the
			// bossbgm clone; by 5.1 s there are 60 enemies in mode 0 and 100 in mode 1; by 6.3 s
			// the eye animation plays and two warm clones exist.
			Host.Run(2.9f);
			Assert.Empty(Tagged("enemy"));
			Assert.Equal("bossbgm", Tagged("bgm").Single().name.Replace("(Clone)", ""));
			Host.Run(2.2f);
			Assert.Equal(mode == 0 ? 60 : 100, Tagged("enemy").Length);
			Host.Run(1.2f);
			Assert.Equal("eye", boss.boss1eye.GetComponent<exSpriteAnimation>().playing);
			Assert.Equal(2, Tagged("Untagged").Count(go => go.name == "warm(Clone)"));
		}
	}

	[Fact]
	public void BossTakesHitsThenDiesAndOpensTheExit() {
		Boss3 boss = Boss();
		Host.Step();
		GameObject enemy = Spawn<EnemyCBoss2>("e2"), eye = boss.boss1eye, shot = Thing("shot", "shot");
		// The first shot comes while the eye is closed and does nothing; after 6.1 s the eye is
		// open and one hit of damage 3 leaves life 7.
		Host.Trigger(eye, shot);
		Host.Run(6.1f);
		Host.Trigger(eye, shot);
		Assert.Equal(7, boss.life);
		// The collision straight after still leaves the boss life shown in Status at 7.
		Host.Collide(eye, shot, Vector3.up);
		Assert.Equal(7, Status.bosslife);
		Assert.Equal(new Color(0.5f, 1, 0.5f, 0.5f), boss.boss1pL.GetComponent<exSprite>().color);
		// The hit tints the parts half-transparent green and shifts the boss to x 8.
		Assert.Equal(8, boss.transform.position.x);
		for (int i = 0; i < 3; i++) {
			Host.Run(0.5f);
			Host.Collide(eye, shot, Vector3.up);
		}
		// Three more hits half a second apart give three eye sounds, life 0 and a cleared stage,
		// with total time about 7.6 s (6.1 s plus three 0.5 s waits); the spawned enemy is
		// deactivated and the death sound clone appears.
		Assert.Equal(3, Count("Play bosseye"));
		Assert.Equal(0, Status.bosslife);
		Assert.False(Status.Fbossliving);
		Assert.True(Status.FclearStage);
		Assert.InRange(Status.totalTime, 7.5f, 7.7f);
		Assert.False(enemy.active);
		Assert.Contains(Tagged("Untagged"), go => go.name == "deadse(Clone)");
		// Two seconds later the bgm is gone and the parts are half faded; 2.7 s after that the
		// boss is destroyed and the exit block has slid 3 × 32 = 96 to the right.
		Host.Run(2);
		Assert.Empty(Tagged("bgm"));
		Assert.InRange(boss.boss1pL.GetComponent<exSprite>().color.a, 0.4f, 0.6f);
		Host.Run(2.7f);
		Assert.False(boss);
		Assert.Equal(96, Tagged("Untagged").Single(go => go.name == "block").transform.position.x);
	}
}
