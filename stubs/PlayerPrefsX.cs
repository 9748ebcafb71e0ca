// Stand-in for PlayerPrefsX, the array helpers for PlayerPrefs: each array is kept in
// PlayerPrefs as one string, its items joined by commas.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX {
	public static void SetFloatArray(string key, float[] values) {
		Set(key, values, v => v.ToString(CultureInfo.InvariantCulture));
	}
	public static float[] GetFloatArray(string key, float defaultValue, int defaultSize) {
		return Get(key, defaultValue, defaultSize, s => float.Parse(s, CultureInfo.InvariantCulture));
	}
	public static void SetBoolArray(string key, bool[] values) {
		Set(key, values, v => v ? "1" : "0");
	}
	public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize) {
		return Get(key, defaultValue, defaultSize, s => s == "1");
	}

	static void Set<T>(string key, T[] values, Converter<T, string> format) {
		PlayerPrefs.SetString(key, string.Join(",", Array.ConvertAll(values, format)));
	}
	// 何も保存されていなければ defaultSize 個の defaultValue
	static T[] Get<T>(string key, T defaultValue, int defaultSize, Converter<string, T> parse) {
		string stored = PlayerPrefs.GetString(key, null);
		if (stored == null) {
			T[] values = new T[defaultSize];
			Array.Fill(values, defaultValue);
			return values;
		}
		return stored.Length == 0 ? new T[0] : Array.ConvertAll(stored.Split(','), parse);
	}
}
