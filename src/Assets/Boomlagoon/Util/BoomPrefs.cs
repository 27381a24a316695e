/*
 * Static pass-through to Unity's PlayerPrefs. Reads of a missing key return an empty string or 0,
 * and Save asks PlayerPrefs to write pending changes.
 */
using UnityEngine;

public static class BoomPrefs
{
	public static string GetString(string key) {
		return PlayerPrefs.GetString(key, string.Empty);
	}

	public static void SetString(string key, string value) {
		PlayerPrefs.SetString(key, value);
	}

	public static int GetInt(string key) {
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void SetInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	public static bool HasKey(string key) {
		return PlayerPrefs.HasKey(key);
	}

	public static void DeleteKey(string key) {
		PlayerPrefs.DeleteKey(key);
	}

	public static void Save() {
		PlayerPrefs.Save();
	}
}
