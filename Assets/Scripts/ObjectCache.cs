/*
 * Provides a name-keyed object pool. OCInstantiate records the first prefab seen under each name
 * in target and hands out inactive pooled objects before creating new ones. OCDestroy deactivates
 * an object and pushes it onto its name's list.
 */
using UnityEngine;
using Boo.Lang;

public static class ObjectCache {
	[System.NonSerialized]
	static public Hash pool = new Hash();
	[System.NonSerialized]
	static public Hash target = new Hash();
}

public sealed class ObjectCacheModule {
	private ObjectCacheModule() {
	}

	static public GameObject OCInstantiate(GameObject obj, Vector3 pos, Quaternion rot) {
		string name = obj.name;
		if (ObjectCache.pool[name]==null) {
			ObjectCache.target[name] = obj;
			ObjectCache.pool[name] = new List();
		}
		List cache = (List)ObjectCache.pool[name];
		GameObject ret;
		if (cache.Count>0) {
			for (int i = 0; i < cache.Count; i++) {
				ret = (GameObject)cache[i];
				if (ret && !ret.active) {
					ret.transform.position = pos;
					ret.transform.rotation = rot;
					ret.active = true;
					// Start is sent again so that a reused object reruns its setup.
					ret.SendMessage("Start");
					cache.Pop(i);
					return ret;
				}
			}
		}
		ret = (GameObject)GameObject.Instantiate((GameObject)ObjectCache.target[name],pos,rot);
		// Unity adds a clone suffix to the name, so it is reset here to keep it equal to the pool
		// key that OCDestroy looks up.
		ret.name = name;
		return ret;
	}
	/// <summary>
	/// obj.name must already have a pool entry, and only OCInstantiate creates one.
	/// </summary>
	static public void OCDestroy(GameObject obj) {
		obj.active = false;
		((List)ObjectCache.pool[obj.name]).Push(obj);
	}
}
