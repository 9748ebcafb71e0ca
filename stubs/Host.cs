// Part of the UnityEngine stand-in: the host's side of the engine. It keeps the scene and the
// prefabs, wakes and steps the scripts (Start, FixedUpdate, Update, coroutines, LateUpdate in
// each frame), carries SendMessage and coroutines, and keeps a log of what the engine was asked
// to do (levels loaded, sounds played, messages that no component took). The host program
// (example/, tests/) builds the scenes, sets the input, delivers the contacts and calls Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	/// <summary>
	/// Runs the engine's frame loop for the game's scripts. In each Step, new behaviours get Start,
	/// then FixedUpdate, Update, due coroutines and LateUpdate run, and last the objects handed to
	/// Destroy are removed. SendMessage, Start and Instantiate all reach scripts through one
	/// reflection lookup, and Report lines gather in log.
	/// </summary>
	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal int frame;
		internal float until;
		internal bool done;
	}

	public static class Host {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<GameObject> doomed = new List<GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		public static readonly List<string> log = new List<string>();
		static int frameCount;

		// シーンの外に作るプレハブ：Awake も Start もされない
		public static GameObject Prefab(string name) {
			return new GameObject(name, false);
		}

		public static void Reset() {
			scene.Clear();
			doomed.Clear();
			routines.Clear();
			log.Clear();
			frameCount = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Application.loadedLevelName = null;
			Screen.fullScreen = false;
			Random.seed = 0;
		}

		public static void Report(string line) {
			log.Add(line);
		}

		// 1 フレーム：Start、FixedUpdate、Update、コルーチン、LateUpdate、最後に破棄
		public static void Step(float deltaTime = 1 / 60f) {
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.NextFrame();
			for (List<MonoBehaviour> fresh; (fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0;) {
				foreach (MonoBehaviour b in fresh) {
					if (b.started || !b.gameObject.active) continue;
					b.started = true;
					Invoke(b, "Start");
				}
			}
			// Unity may call FixedUpdate zero or several times per frame on its fixed timestep.
			// Here Step calls it exactly once per frame, whatever deltaTime is.
			CallAll("FixedUpdate");
			CallAll("Update");
			foreach (Coroutine c in routines.ToList()) {
				// Unity stops a behaviour's coroutines when its GameObject is deactivated. Here a
				// coroutine whose owner is inactive is only skipped, and it resumes once the
				// object is active again.
				if (!c.done && c.owner.gameObject.active && frameCount >= c.frame && Time.time >= c.until) Advance(c);
			}
			routines.RemoveAll(c => c.done);
			CallAll("LateUpdate");
			foreach (GameObject go in doomed.ToList()) Remove(go);
			doomed.Clear();
		}

		// seconds 秒ぶんフレームを進める
		public static void Run(float seconds, float deltaTime = 1 / 60f) {
			for (float t = 0; t < seconds; t += deltaTime) Step(deltaTime);
		}

		// 物理の代わりに接触を両方へ送る：phase は Enter, Stay, Exit
		public static void Trigger(GameObject a, GameObject b, string phase = "Enter") {
			Send(a, "OnTrigger" + phase, true, ColliderOf(b), false);
			Send(b, "OnTrigger" + phase, true, ColliderOf(a), false);
		}
		public static void Collide(GameObject a, GameObject b, Vector3 normal, string phase = "Enter") {
			Send(a, "OnCollision" + phase, true, new Collision(b, normal), false);
			Send(b, "OnCollision" + phase, true, new Collision(a, -normal), false);
		}
		static Collider ColliderOf(GameObject go) {
			return go.GetComponent<Collider>() ?? new Collider { gameObject = go };
		}

		static IEnumerable<MonoBehaviour> Behaviours() {
			return scene.Where(go => go.active).SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();
		}
		static void CallAll(string methodName) {
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started && b.gameObject.active) Invoke(b, methodName);
			}
		}

		internal static void Awake(GameObject go) {
			if (!go.inScene || !go.active || go.destroyed) return;
			foreach (Component c in go.components.ToList()) {
				if (c.awoken) continue;
				c.awoken = true;
				if (c is AudioSource audio && audio.playOnAwake && audio.clip != null) audio.Play();
				if (c is MonoBehaviour b) Invoke(b, "Awake");
			}
		}

		// どの可視性でも、引数なしか 1 つの名前のメソッドを呼ぶ
		internal static bool Call(MonoBehaviour b, string methodName, bool hasValue, object value, out object result) {
			result = null;
			var key = (b.GetType(), methodName);
			if (!methods.TryGetValue(key, out MethodInfo[] found)) {
				found = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == methodName && m.GetParameters().Length <= 1).ToArray();
				methods[key] = found;
			}
			MethodInfo method = found.FirstOrDefault(m => m.GetParameters().Length == 1 && hasValue && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (method == null) return false;
			try {
				result = method.Invoke(b, method.GetParameters().Length == 1 ? new[] { value } : null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}
		// IEnumerator を返すメソッドはコルーチンとして始める
		static bool Invoke(MonoBehaviour b, string methodName, bool hasValue = false, object value = null) {
			if (!Call(b, methodName, hasValue, value, out object result)) return false;
			if (result is IEnumerator routine) Begin(b, routine, null);
			return true;
		}

		// 受け手がなければ Unity と同じく報告して続ける
		internal static bool Send(GameObject go, string methodName, bool hasValue, object value, bool requireReceiver) {
			bool received = false;
			if (go.active && !go.destroyed) {
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) received |= Invoke(b, methodName, hasValue, value);
			}
			if (!received && requireReceiver) Report("SendMessage " + methodName + " has no receiver!");
			return received;
		}
		internal static bool Broadcast(GameObject go, string methodName) {
			bool received = Send(go, methodName, false, null, false);
			foreach (Transform child in go.transform.children.ToList()) received |= Broadcast(child.gameObject, methodName);
			return received;
		}

		// 最初の yield まですぐに進める
		internal static void Begin(MonoBehaviour owner, IEnumerator routine, string name) {
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			routines.Add(c);
			Advance(c);
		}
		static void Advance(Coroutine c) {
			if (!c.routine.MoveNext()) {
				c.done = true;
				return;
			}
			c.frame = frameCount + 1;
			c.until = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
		}
		internal static void StopCoroutines(GameObject go, MonoBehaviour owner = null, string name = null) {
			foreach (Coroutine c in routines) {
				if ((object)c.owner.gameObject == go && (owner == null || c.owner == owner) && (name == null || c.name == name)) c.done = true;
			}
		}

		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject go = Clone(original);
			go.name = original.name + "(Clone)";
			go.transform.position = position;
			go.transform.rotation = rotation;
			AwakeAll(go);
			return go;
		}
		static GameObject Clone(GameObject original) {
			GameObject go = new GameObject(original.name, true) { tag = original.tag };
			go.transform.localPosition = original.transform.localPosition;
			go.transform.rotation = original.transform.rotation;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				Component copy = c.Copy();
				copy.gameObject = go;
				copy.awoken = false;
				go.components.Add(copy);
			}
			foreach (Transform child in original.transform.children) {
				Transform t = Clone(child.gameObject).transform;
				Vector3 local = t.localPosition;
				t.parent = go.transform;
				t.localPosition = local;
			}
			go.active = original.active;
			return go;
		}
		static void AwakeAll(GameObject go) {
			Awake(go);
			foreach (Transform child in go.transform.children.ToList()) AwakeAll(child.gameObject);
		}

		// フレームの終わりに取り除く
		internal static void Destroy(GameObject go) {
			if (go != null && !doomed.Contains(go)) doomed.Add(go);
		}
		static void Remove(GameObject go) {
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
			go.transform.parent = null;
			go.destroyed = true;
			StopCoroutines(go);
			scene.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
		}
	}
}
