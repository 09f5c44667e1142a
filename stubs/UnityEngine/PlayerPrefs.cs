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
					loadedFrom = path;
				}
				return store;
			}
		}

		public static void SetString(string key, string value)
		{
			Data.strings[key] = value ?? "";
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

		public static bool HasKey(string key)
		{
			return Data.strings.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			Data.strings.Clear();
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
