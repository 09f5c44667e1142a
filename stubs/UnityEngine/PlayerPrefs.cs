// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): key/value pairs kept in persistentDataPath/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.json";

		sealed class Store
		{
			public Dictionary<string, string> strings = new Dictionary<string, string>();
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
		}

		static Store store;
		static string loadedFrom;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		// Loads the file lazily, and again whenever persistentDataPath has changed.
		static Store Data
		{
			get
			{
				string path = FilePath;
				if (store == null || loadedFrom != path)
				{
					store = null;
					if (File.Exists(path))
					{
						try
						{
							store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
						}
						catch (JsonException e)
						{
							Debug.LogWarning("PlayerPrefs: ignoring unreadable " + path + ": " + e.Message);
						}
					}
					store = store ?? new Store();
					store.strings = store.strings ?? new Dictionary<string, string>();
					store.ints = store.ints ?? new Dictionary<string, int>();
					store.floats = store.floats ?? new Dictionary<string, float>();
					loadedFrom = path;
				}
				return store;
			}
		}

		public static void SetString(string key, string value)
		{
			Store s = Data;
			s.ints.Remove(key);
			s.floats.Remove(key);
			s.strings[key] = value ?? "";
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Store s = Data;
			s.strings.Remove(key);
			s.floats.Remove(key);
			s.ints[key] = value;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Store s = Data;
			s.strings.Remove(key);
			s.ints.Remove(key);
			s.floats[key] = value;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			float value;
			return Data.floats.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static bool HasKey(string key)
		{
			Store s = Data;
			return s.strings.ContainsKey(key) || s.ints.ContainsKey(key) || s.floats.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Store s = Data;
			s.strings.Remove(key);
			s.ints.Remove(key);
			s.floats.Remove(key);
		}

		public static void DeleteAll()
		{
			Store s = Data;
			s.strings.Clear();
			s.ints.Clear();
			s.floats.Clear();
			Write();
		}

		// Writes the file (only when the prefs were read or changed since the last load).
		public static void Save()
		{
			if (store != null && loadedFrom == FilePath)
			{
				Write();
			}
		}

		static void Write()
		{
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonConvert.SerializeObject(store, Formatting.Indented));
		}

		// Drops what is in memory without writing (EngineHost.Reset: the next run reads the file again).
		internal static void Forget()
		{
			store = null;
			loadedFrom = null;
		}
	}
}
