/*
 * Per-slot key-value storage over PlayerPrefs: each key is prefixed with the current slot number,
 * so key "score" in slot 2 is saved as "2score". setSaveSlot must be called first. Without a slot,
 * setters return early, while getters log an error and read under the "-1" prefix. Values are
 * cached in per-type dictionaries after the first read or write. The names of keys written are
 * recorded in per-type lists and as comma-joined strings stored under "floatKeys", "intKeys" and
 * "stringKeys" in the same slot, which key listing and slot deletion read back. The global methods
 * bypass slot prefixes and caches.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGLocalStorage {
	/// <summary>
	/// -1 means no slot has been chosen.
	/// </summary>
	static private int _saveSlot = -1;
	private static List<string> _floatEntries = new List<string>();
	private static List<string> _intEntries = new List<string>();
	private static List<string> _stringEntries = new List<string>();

	private static Dictionary<string, string> _localStringCache = new Dictionary<string, string>();
	private static Dictionary<string, float> _localFloatCache = new Dictionary<string, float>();
	private static Dictionary<string, int> _localIntCache = new Dictionary<string, int>();

	/// <summary>
	/// Deletes every PlayerPrefs entry, including all slots and global values, then clears the
	/// in-memory caches and key lists to match.
	/// </summary>
	public static void deleteAll() {
		PlayerPrefs.DeleteAll();
		_localStringCache.Clear();
		_localFloatCache.Clear();
		_localIntCache.Clear();

		_floatEntries.Clear();
		_intEntries.Clear();
		_stringEntries.Clear();
	}

	public static void saveAll() {
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Clears the caches so values from the previous slot are not returned for the new one; stored
	/// data is left untouched.
	/// </summary>
	public static void setSaveSlot(int inSlot) {
		_saveSlot = inSlot;
		_localStringCache.Clear();
		_localFloatCache.Clear();
		_localIntCache.Clear();
		_floatEntries.Clear();
		_intEntries.Clear();
		_stringEntries.Clear();
	}

	public static int getCurrentSaveSlot() {
		return _saveSlot;
	}

	public static void deleteCurrentSlot() {
		if (_saveSlot == -1) Debug.LogError("> no save slot set");

		// Joins the three key lists into one comma-separated string, so every recorded key name is
		// deleted under the slot prefix.
		string inEntries = getString("floatKeys") + "," + getString("intKeys") + "," + getString("stringKeys");
		string[] entries = inEntries.Split(new char[]{','});
		for (int i = 0; i < entries.Length; i++) {
			if (entries[i] != "slotEntryKeys") {
				PlayerPrefs.DeleteKey(_saveSlot.ToString() + entries[i]);
			}
		}
		// Re-selecting the same slot drops cached values that were just deleted, before the key
		// lists are reset to empty.
		setSaveSlot(_saveSlot);
		
		MGLocalStorage.setString("floatKeys", string.Empty);
		MGLocalStorage.setString("intKeys", string.Empty);
		MGLocalStorage.setString("stringKeys", string.Empty);

		_floatEntries.Clear();
		_intEntries.Clear();
		_stringEntries.Clear();
	}

	/// <summary>
	/// Merges the stored key lists into the in-memory lists without duplicates; the split drops
	/// empty entries, so an empty stored list adds nothing.
	/// </summary>
	public static void precacheValueKeys() {
		string inEntries = MGLocalStorage.getString("floatKeys");
		string[] entries = inEntries.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (string entry in entries){
			if (!_floatEntries.Contains(entry)) _floatEntries.Add(entry);
        }
		
		string inEntries_I = MGLocalStorage.getString("intKeys");
		string[] entries_I = inEntries_I.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (string entry in entries_I){
			if (!_intEntries.Contains(entry)) _intEntries.Add(entry);
        }
		
		string inEntries_S = MGLocalStorage.getString("stringKeys");
		string[] entries_S = inEntries_S.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (string entry in entries_S){
			if (!_stringEntries.Contains(entry)) _stringEntries.Add(entry);
        }
	}
	
	/// <summary>
	/// Merges stored names into the in-memory list and returns that live list, so callers see later
	/// additions and any change they make to it.
	/// </summary>
	public static List<string> getFloatKeys() {
		if (_saveSlot == -1) Debug.LogError("> no save slot set");

		string inEntries = MGLocalStorage.getString("floatKeys");
		string[] entries = inEntries.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < entries.Length; i++) {
			if (entries[i] != "floatKeys" && !_floatEntries.Contains(entries[i])) _floatEntries.Add(entries[i]);
		}
		
		return _floatEntries;
	}

	public static List<string> getIntKeys() {
		if (_saveSlot == -1) Debug.LogError("> no save slot set");
		
		string inEntries = MGLocalStorage.getString("intKeys");
		string[] entries = inEntries.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < entries.Length; i++) {
			if (entries[i] != "intKeys" && !_intEntries.Contains(entries[i])) _intEntries.Add(entries[i]);
		}
		
		return _intEntries;
	}

	public static List<string> getStringKeys() {
		if (_saveSlot == -1) Debug.LogError("> no save slot set");
		
		string inEntries = MGLocalStorage.getString("stringKeys");
		string[] entries = inEntries.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < entries.Length; i++) {
			if (entries[i] != "stringKeys" && !_stringEntries.Contains(entries[i])) _stringEntries.Add(entries[i]);
		}
		
		return _stringEntries;
	}

	public static void addFloatEntry(string inKey) {
		if (_saveSlot == -1) { Debug.LogError("checkKeyEntry > no save slot set / failed to add entry key"); return; }
		
		// The in-memory list keeps each name from being recorded twice; the stored string grows as
		// "a", then "a,b".
		if (!_floatEntries.Contains(inKey)) {
			_floatEntries.Add(inKey);
			
			string floatEntries = MGLocalStorage.getString("floatKeys");
			if (floatEntries.Length>0) floatEntries += ",";
			floatEntries += inKey;
			// The list is written through setString, which calls addStringEntry, so "floatKeys"
			// itself is recorded among the string entries.
			MGLocalStorage.setString("floatKeys", floatEntries);
		}
	}

	public static void addIntEntry(string inKey) {
		if (_saveSlot == -1) { Debug.LogError("checkKeyEntry > no save slot set / failed to add entry key"); return; }
		
		if (!_intEntries.Contains(inKey)) {
			_intEntries.Add(inKey);
			
			string intEntries = MGLocalStorage.getString("intKeys");
			if (intEntries.Length>0) intEntries += ",";
			intEntries += inKey;
			MGLocalStorage.setString("intKeys", intEntries);
		}
	}

	public static void addStringEntry(string inKey) {
		if (_saveSlot == -1) { Debug.LogError("checkKeyEntry > no save slot set / failed to add entry key"); return; }
		
		if (!_stringEntries.Contains(inKey)) {
			_stringEntries.Add(inKey);
			
			string stringEntries = MGLocalStorage.getString("stringKeys");
			if (stringEntries.Length>0) stringEntries += ",";
			stringEntries += inKey;
			MGLocalStorage.setString("stringKeys", stringEntries);
		}
	}
	
	public static void setFloat(string inKey, float inVal) {
		if (_saveSlot == -1) { Debug.LogError("> no save slot set"); return; }
		// Colons are stripped, so "a:b" and "ab" name the same value.
		if (inKey.Contains(":")) inKey = inKey.Replace(":", "");
		
		addFloatEntry(inKey);
		
		// The cache is updated before PlayerPrefs, so later reads in this slot come from memory.
		if (!_localFloatCache.ContainsKey(inKey)) {
			_localFloatCache.Add(inKey, inVal);
		} else {
			_localFloatCache[inKey] = inVal;
		}
		// PlayerPrefs keeps the value in memory until saveAll or application exit writes it to
		// disk.
		PlayerPrefs.SetFloat(_saveSlot.ToString() + inKey, inVal);
	}
	
	public static void setInt(string inKey, int inVal) {
		if (_saveSlot == -1) { Debug.LogError("> no save slot set"); return; }
		if (inKey.Contains(":")) inKey = inKey.Replace(":", "");
		
		addIntEntry(inKey);

		if (!_localIntCache.ContainsKey(inKey)) {
			_localIntCache.Add(inKey, inVal);
		} else {
			_localIntCache[inKey] = inVal;
		}
		PlayerPrefs.SetInt(_saveSlot.ToString() + inKey, inVal);
	}

	public static void setString(string inKey, string inVal) {
		if (_saveSlot == -1) { Debug.LogError("> no save slot set"); return; }
		if (inKey.Contains(":")) inKey = inKey.Replace(":", "");
		
		addStringEntry(inKey);
		
		if (!_localStringCache.ContainsKey(inKey)) {
			_localStringCache.Add(inKey, inVal);
		} else {
			_localStringCache[inKey] = inVal;
		}
		PlayerPrefs.SetString(_saveSlot.ToString() + inKey, inVal);
	}

	public static int getInt(string inKey, int defaultValue = 0) {
		if (_saveSlot == -1) Debug.LogError("> no save slot set");
		if (inKey.Contains(":")) inKey = inKey.Replace(":", "");

		// A missing key returns the default without caching it, so a later write is still picked
		// up. Once a key is cached, the dictionary value is returned in place of PlayerPrefs.
		if (!_localIntCache.ContainsKey(inKey)) {
			if (!PlayerPrefs.HasKey(_saveSlot.ToString() + inKey)) return defaultValue;
			_localIntCache.Add(inKey, PlayerPrefs.GetInt(_saveSlot.ToString() + inKey, defaultValue));
		}

		return _localIntCache[inKey];
	}

	public static float getFloat(string inKey, float defaultValue = 0f) {
		if (_saveSlot == -1) Debug.LogError("> no save slot set");
		if (inKey.Contains(":")) inKey = inKey.Replace(":", "");

		if (!_localFloatCache.ContainsKey(inKey)) {
			if (!PlayerPrefs.HasKey(_saveSlot.ToString() + inKey)) return defaultValue;
			_localFloatCache.Add(inKey, PlayerPrefs.GetFloat(_saveSlot.ToString() + inKey, defaultValue));
		}

		return _localFloatCache[inKey];
	}

	public static string getString(string inKey, string defaultVal = "") {
		if (_saveSlot == -1) Debug.LogError("> no save slot set");
		if (inKey.Contains(":")) inKey = inKey.Replace(":", "");
		
		if (!_localStringCache.ContainsKey(inKey)) {
			if (!PlayerPrefs.HasKey(_saveSlot.ToString() + inKey)) return defaultVal;
			_localStringCache.Add(inKey, PlayerPrefs.GetString(_saveSlot.ToString() + inKey, defaultVal));
		}

		return _localStringCache[inKey];
	}
	
	//-- global versions // NOT PER SLOT
	
	public static void setGlobalFloat(string inKey, float inVal) {
		PlayerPrefs.SetFloat(inKey, inVal);
	}

	public static float getGlobalFloat(string inKey, float defaultValue = 0f) {
		return PlayerPrefs.GetFloat(inKey, defaultValue);
	}

	public static void setGlobalInt(string inKey, int inVal) {
		PlayerPrefs.SetInt(inKey, inVal);
	}

	public static int getGlobalInt(string inKey, int defaultValue = 0) {
		return PlayerPrefs.GetInt(inKey, defaultValue);
	}

	public static void setGlobalString(string inKey, string inVal) {
		PlayerPrefs.SetString(inKey, inVal);
	}

	public static string getGlobalString(string inKey, string defaultValue = "") {
		return PlayerPrefs.GetString(inKey, defaultValue);
	}
}
