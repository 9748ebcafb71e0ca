// The tests' host: each test starts on a fresh engine and fresh static game state, and xunit
// runs them one at a time, since the scripts and the engine stand-in keep static state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Boo.Lang;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest {
	protected GameTest() {
		Fresh();
	}
	// the scripts' static fields as they were before any test ran
	static readonly Dictionary<FieldInfo, object> initial = new[] { typeof(Status), typeof(ObjectCache), typeof(Sound) }
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.ToDictionary(f => f, f => Copy(f.GetValue(null)));
	/// <summary>
	/// Arrays are cloned shallowly and any Hashtable becomes an empty Hash, so a test that fills
	/// them leaves the snapshot as it was; other values are kept as they are.
	/// </summary>
	static object Copy(object value) {
		return value is Array array ? array.Clone() : value is Hashtable ? new Hash() : value;
	}
	protected static void Fresh() {
		Host.Reset();
		// Copying again on restore keeps the snapshot untouched by the next test's changes.
		foreach (var field in initial) field.Key.SetValue(null, Copy(field.Value));
	}
	/// <summary>
	/// Press and release each get their own step, so the scripts see one frame down and one frame
	/// up.
	/// </summary>
	protected static void Tap(string button) {
		Input.SetButton(button, true);
		Host.Step();
		Input.SetButton(button, false);
		Host.Step();
	}
	protected static void TapKey(string key) {
		Input.SetKey(key, true);
		Host.Step();
		Input.SetKey(key, false);
		Host.Step();
	}
	protected static int Count(string line) {
		return Host.log.Count(l => l == line);
	}
	protected static GameObject[] Tagged(string tag) {
		return GameObject.FindGameObjectsWithTag(tag);
	}
	protected static string SpriteName(GameObject go) {
		exSprite sprite = go.GetComponent<exSprite>();
		// The shown name is the atlas's name at the sprite's index.
		return sprite.atlas.names[sprite.index];
	}
	protected static GameObject Thing(string name, string tag, float x = 0, float y = 0) {
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}
}
