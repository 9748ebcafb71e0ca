// Stand-in for UnityEngine, the Unity 4 scripting API as these scripts call it: a plain host
// that runs the scripts, not Unity. It draws nothing and simulates no physics: Rigidbody,
// colliders, AudioSource and the rest keep what they are set to. Host.cs beside this file keeps
// the scene, steps the frames and carries messages and coroutines with Unity's own semantics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name { get; set; }
		internal bool destroyed;

		static bool IsNull(Object o) {
			return (object)o == null || o.destroyed;
		}
		// 破棄されたオブジェクトは null と等しく、false になる
		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}
		public static bool operator ==(Object a, Object b) {
			return IsNull(a) ? IsNull(b) : (object)a == (object)b;
		}
		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}
		public override bool Equals(object o) {
			return base.Equals(o);
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// The original is cast to GameObject, so only whole objects can be cloned here; Unity
			// also accepts a component, clones its GameObject and returns the matching component.
			return Host.Instantiate((GameObject)original, position, rotation);
		}
		public static void Destroy(Object obj) {
			// Anything but a GameObject is ignored, so destroying a component leaves it in place,
			// whereas Unity removes that component from its object.
			if (obj is GameObject go) Host.Destroy(go);
		}
		public static void DontDestroyOnLoad(Object obj) {
			((GameObject)obj).keep = true;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool inScene;
		internal bool keep;
		bool isActive = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object") {
		}
		public GameObject(string name) : this(name, true) {
		}
		// inScene が false なら、シーンの外のプレハブ
		internal GameObject(string name, bool inScene) {
			this.name = name;
			this.inScene = inScene;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (inScene) Host.scene.Add(this);
		}

		// 非アクティブにするとコルーチンが止まり、アクティブにすると初めてなら Awake
		public bool active {
			get { return isActive; }
			set {
				if (isActive == value) return;
				isActive = value;
				if (value) Host.Awake(this);
				else Host.StopCoroutines(this, null);
			}
		}
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			Host.Awake(this);
			return component;
		}
		public void SendMessage(string methodName) {
			Host.Send(this, methodName, false, null, true);
		}
		public void SendMessage(string methodName, object value) {
			Host.Send(this, methodName, true, value, true);
		}
		public void BroadcastMessage(string methodName) {
			if (!Host.Broadcast(this, methodName)) Host.Report("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject FindWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}
		public static GameObject FindGameObjectWithTag(string tag) {
			return FindWithTag(tag);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// An unknown tag just yields an empty array here, while Unity throws for a tag that is
			// not defined; inactive objects are skipped, as in Unity.
			return Host.scene.Where(go => go.active && go.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		internal bool awoken;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public ConstantForce constantForce => GetComponent<ConstantForce>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
		public void SendMessage(string methodName) {
			gameObject.SendMessage(methodName);
		}
		public void BroadcastMessage(string methodName) {
			gameObject.BroadcastMessage(methodName);
		}
		// Instantiate の複製
		internal virtual Component Copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Host.Begin(this, routine, null);
		}
		public void StartCoroutine(string methodName) {
			Host.Call(this, methodName, false, null, out object routine);
			Host.Begin(this, (IEnumerator)routine, methodName);
		}
		public void StartCoroutine(string methodName, object value) {
			Host.Call(this, methodName, true, value, out object routine);
			Host.Begin(this, (IEnumerator)routine, methodName);
		}
		public void StopCoroutine(string methodName) {
			Host.StopCoroutines(gameObject, this, methodName);
		}
		public void StopAllCoroutines() {
			Host.StopCoroutines(gameObject, this, null);
		}
		// Unity のように、公開フィールドを持つ新しいインスタンス（配列は複製）
		internal override Component Copy() {
			Component copy = (Component)Activator.CreateInstance(GetType());
			// Only public fields are carried over, so a private field that Unity would serialize
			// through SerializeField starts at its default in the copy.
			foreach (var field in GetType().GetFields()) {
				if (field.IsStatic || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly) continue;
				object value = field.GetValue(this);
				field.SetValue(copy, value is Array array ? array.Clone() : value);
			}
			return copy;
		}
	}

	public sealed class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			// World position is the parent's position plus the local offset, with no part for
			// parent rotation or scale as in Unity; a child set to (100,400) under a parent at
			// (100,500) keeps localPosition (0,-100).
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		// 親を替えてもワールド座標は変わらない
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
			}
		}
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { Escape }

	// The host holds keys and buttons down and sets the axes; an Up is true in the one frame after the release.
	public static class Input {
		static HashSet<string> held = new HashSet<string>();
		static HashSet<string> released = new HashSet<string>();
		static HashSet<string> up = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyUp(string name) {
			return up.Contains("key " + name);
		}
		public static bool GetKeyUp(KeyCode key) {
			return GetKeyUp(key.ToString().ToLowerInvariant());
		}
		public static bool GetButton(string name) {
			return held.Contains(name);
		}
		public static bool GetButtonUp(string name) {
			return up.Contains(name);
		}
		public static float GetAxisRaw(string name) {
			return axes.TryGetValue(name, out float value) ? value : 0;
		}

		public static void SetKey(string name, bool down) {
			SetButton("key " + name, down);
		}
		public static void SetButton(string name, bool down) {
			if (down) held.Add(name);
			else if (held.Remove(name)) released.Add(name);
		}
		public static void SetAxis(string name, float value) {
			axes[name] = value;
		}
		internal static void NextFrame() {
			up = released;
			released = new HashSet<string>();
		}
		internal static void Reset() {
			held.Clear();
			released.Clear();
			up.Clear();
			axes.Clear();
		}
	}

	public static class Screen {
		public static bool fullScreen;
	}

	// 次のシーンはホストが作る
	public static class Application {
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) {
			loadedLevelName = name;
			Host.Report("LoadLevel " + name);
			// Loads nothing itself, unlike Unity: it records the name and destroys each root
			// object not marked by DontDestroyOnLoad.
			foreach (GameObject go in Host.scene.ToList()) if (!go.keep && go.transform.parent == null) Host.Destroy(go);
		}
	}

	// キーはメモリに保つ
	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string>();
		public static void SetString(string key, string value) {
			values[key] = value;
		}
		public static string GetString(string key, string defaultValue) {
			return values.TryGetValue(key, out string value) ? value : defaultValue;
		}
		public static void Save() {
		}
		public static void DeleteAll() {
			values.Clear();
		}
	}

	public static class Random {
		/// <summary>
		/// Seeded with 0, so every run draws the same numbers until seed is set, where Unity starts
		/// from a different seed each run.
		/// </summary>
		static System.Random random = new System.Random(0);
		public static int seed {
			set { random = new System.Random(value); }
		}
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
		public static Vector3 insideUnitSphere {
			get {
				for (;;) {
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1) return v;
				}
			}
		}
		public static Vector3 onUnitSphere {
			get {
				for (;;) {
					Vector3 v = insideUnitSphere;
					if (v.sqrMagnitude > 0.0001f) return v.normalized;
				}
			}
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static float Abs(float f) => Math.Abs(f);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Clamp01(float f) => Math.Clamp(f, 0, 1);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static Vector2 one => new Vector2(1, 1);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public override string ToString() => "(" + x + ", " + y + ")";
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt(sqrMagnitude);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public void Normalize() {
			this = normalized;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public static Vector3 Reflect(Vector3 direction, Vector3 normal) => direction - normal * (2 * Dot(direction, normal));
		// 角度（度）
		public static float Angle(Vector3 from, Vector3 to) {
			float d = from.magnitude * to.magnitude;
			if (d < 1e-10f) return 0;
			return (float)(Math.Acos(Math.Clamp(Dot(from, to) / d, -1, 1)) * 180 / Math.PI);
		}
		public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
	}

	// 回転はオイラー角で保つ
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public Color(float r, float g, float b) : this(r, g, b, 1) {
		}
		public static Color red => new Color(1, 0, 0);
		public static Color white => new Color(1, 1, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public static Color clear => new Color(0, 0, 0, 0);
		public static Color Lerp(Color a, Color b, float t) {
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		public override string ToString() => "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
	}

	[Flags]
	public enum RigidbodyConstraints {
		FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotation = 112
	}

	// AddForce は速度を変えるだけ：物理は動かない
	public sealed class Rigidbody : Component {
		public Vector3 velocity;
		public float drag;
		public float mass = 1;
		public RigidbodyConstraints constraints;
		bool sleeping;
		public void AddForce(Vector3 force) {
			// Applies one whole step at the call, taking 0.02 s as the step: a force of 100 on
			// mass 1 adds 2 to velocity at once, while Unity adds the force during the next
			// physics step.
			velocity += force * (0.02f / mass);
		}
		public void Sleep() {
			sleeping = true;
		}
		public void WakeUp() {
			sleeping = false;
		}
		public bool IsSleeping() {
			return sleeping;
		}
	}

	public sealed class ConstantForce : Component {
		public Vector3 force;
		public Vector3 relativeForce;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class Collider : Component {
		public bool enabled = true;
	}
	public sealed class BoxCollider : Collider {
	}
	public sealed class SphereCollider : Collider {
	}

	// 接触はホストが送る
	public sealed class ContactPoint {
		public Vector3 normal;
	}
	public sealed class Collision {
		public GameObject gameObject { get; }
		public ContactPoint[] contacts { get; }
		public Collision(GameObject other, Vector3 normal) {
			gameObject = other;
			contacts = new[] { new ContactPoint { normal = normal } };
		}
	}

	[Flags]
	public enum CollisionFlags { None = 0, Above = 2 }

	public sealed class ControllerColliderHit {
		public GameObject gameObject;
		public Vector3 normal;
	}

	// 接地と衝突はホストが決め、Move は transform を動かす
	public sealed class CharacterController : Collider {
		public bool isGrounded;
		public CollisionFlags collisionFlags;
		public CollisionFlags Move(Vector3 motion) {
			transform.position += motion;
			return collisionFlags;
		}
	}

	public sealed class AudioClip : Object {
		public int frequency = 44100;
		public float length;
		public AudioClip(string name) {
			this.name = name;
		}
	}

	public sealed class AudioSource : Component {
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }
		public void Play() {
			isPlaying = true;
			Host.Report("Play " + clip?.name);
		}
		// delay は 44100 Hz のサンプル数
		public void Play(ulong delay) {
			isPlaying = true;
			Host.Report("Play " + clip?.name + " after " + delay / 44100f + " s");
		}
		public void Stop() {
			if (isPlaying) Host.Report("Stop " + clip?.name);
			isPlaying = false;
		}
	}

	public sealed class TextAsset : Object {
		public string text { get; }
		public TextAsset(string text) {
			this.text = text;
		}
	}

	public sealed class GUIText : Component {
		public string text = "";
		public bool enabled = true;
	}
}
