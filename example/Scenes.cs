// The scenes that the Unity editor kept as files, built in code: only the objects and the settings
// that the scripts read. Blank placeholders stand in for the art (atlases of names) and the
// sounds (clips with a name and no data).
using System.Linq;
using UnityEngine;

/// <summary>
/// Assembles scenes the way a loaded level arrives. Each object is built inactive, given its
/// components and references, and only then switched active, so its scripts wake with everything
/// already wired. Prefab and Enemy make templates kept out of the scene for scripts to Instantiate.
/// Sound gives a scene its sound object and its tables of effect and music clips. Title and Stage
/// put whole scenes together and return the piece the caller drives.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Sound builds seTable from these names in this order, so the clip at index i is named se[i];
	/// for example, index 2 is shot1.
	/// </summary>
	public static readonly string[] se = {
		"cursor", "start", "shot1", "takara", "toge", "door", "dead", "enemydamage", "inWater",
		"reflect", "enemyDead1", "gas", "ice", "ivy", "bossdamage", "bosseye"
	};

	// シーンの読み込みのように、非アクティブで組み立ててからアクティブにする（そこで Awake）
	public static GameObject Inactive(string name, string tag = "Untagged") {
		return new GameObject(name) { tag = tag, active = false };
	}
	public static exSprite Sprite(GameObject go, params string[] atlas) {
		exSprite sprite = go.AddComponent<exSprite>();
		sprite.atlas = new exAtlas(atlas);
		return sprite;
	}
	public static GameObject Prefab<T>(string name, string tag = "Untagged") where T : Component, new() {
		GameObject prefab = Host.Prefab(name);
		prefab.tag = tag;
		prefab.AddComponent<T>();
		return prefab;
	}

	public static Sound Sound(params string[] bgm) {
		GameObject source = Host.Prefab("soundObject");
		source.AddComponent<AudioSource>().playOnAwake = false;
		GameObject go = Inactive("sound", "sound");
		Sound sound = go.AddComponent<Sound>();
		sound.soundObject = source;
		sound.seTable = se.Select(n => new AudioClip(n)).ToArray();
		sound.bgmTable = bgm.Select(n => new AudioClip(n)).ToArray();
		// Activation comes last so that Awake already sees soundObject and both tables set.
		go.active = true;
		return sound;
	}

	// タイトル：ボタン 5 つ（イージー、ノーマル、続き、ギャラリー、タイム）
	public static Titlemenu Title() {
		Sound();
		GameObject go = Inactive("titlemenu");
		Titlemenu menu = go.AddComponent<Titlemenu>();
		// Button index i gets the default animation "btn" + i, so btn[0] to btn[4] follow the
		// order of the five buttons in the note above.
		menu.btn = Enumerable.Range(0, 5).Select(i => {
			GameObject b = new GameObject("btn" + i);
			b.AddComponent<exSpriteAnimation>().defaultAnimation = "btn" + i;
			return b;
		}).ToArray();
		go.active = true;
		return menu;
	}

	public static PlayerController Player(Vector3 position) {
		GameObject go = Inactive("player", "Player");
		go.transform.position = position;
		go.AddComponent<exSprite>();
		go.AddComponent<exSpriteAnimation>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<SphereCollider>().enabled = false;
		PlayerController player = go.AddComponent<PlayerController>();
		// shotM and shotT share ShotMController. All four shot templates carry the tag shot, which
		// Program counts with FindGameObjectsWithTag.
		player.shotM = Prefab<ShotMController>("shotM", "shot");
		player.shotT = Prefab<ShotMController>("shotT", "shot");
		player.shotB = Prefab<ShotBController>("shotB", "shot");
		player.shotR = Prefab<ShotRController>("shotR", "shot");
		player.splash = Host.Prefab("splash");
		GameObject core = Inactive("core");
		core.transform.parent = go.transform;
		core.AddComponent<PlayerCore>().player = go;
		// The core stays inactive until the player is already active, so the player's components
		// wake before PlayerCore does.
		go.active = true;
		core.active = true;
		return player;
	}

	public static GameObject Enemy<T>(string name, string tag = "enemy") where T : Component, new() {
		GameObject prefab = Prefab<T>(name, tag);
		prefab.AddComponent<Rigidbody>();
		prefab.AddComponent<ConstantForce>();
		prefab.AddComponent<exSprite>();
		return prefab;
	}

	// ステージ：マネージャ、BGM、プレイヤー、カメラと HUD、出口
	public static PlayerController Stage(string next) {
		Sound();
		GameObject manager = Inactive("manager");
		// The music is itself a template tagged bgm that holds its clip. SceneManager receives
		// this template, not a source that is already in the scene.
		GameObject bgm = Prefab<AudioSource>("bgmA", "bgm");
		bgm.GetComponent<AudioSource>().clip = new AudioClip("bgmA");
		manager.AddComponent<SceneManager>().bgm = bgm;
		manager.active = true;
		PlayerController player = Player(new Vector3(800, 400, 0));
		GameObject camera = Inactive("camera");
		camera.AddComponent<CameraMove>();
		camera.active = true;
		GameObject hp = Inactive("hudhp");
		hp.AddComponent<HudHp>().lifeiconsrc = Prefab<Lifeicon>("lifeicon");
		Sprite(hp.GetComponent<HudHp>().lifeiconsrc, "life0", "life1", "life2", "life3", "life4", "lifeE");
		hp.transform.parent = camera.transform;
		hp.active = true;
		GameObject timer = Inactive("hudtimer");
		timer.AddComponent<exSpriteFont>();
		timer.AddComponent<HudTimer>();
		timer.transform.parent = camera.transform;
		timer.active = true;
		GameObject door = Inactive("door", "door");
		door.transform.position = new Vector3(1200, 400, 0);
		door.AddComponent<BoxCollider>();
		// The door loads the stage named by next, which Program passes as A02E. It stands 400
		// units to the right of the player's start: 1200 minus 800.
		door.AddComponent<Door>().scenename = next;
		door.active = true;
		return player;
	}
}
