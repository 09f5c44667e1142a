// The data the scenes reference, read from the JSON files under Config/ next to the program (src/Config/ in the source).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using Game;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Loads ConfigLevel, ConfigUI, the four ConfigColors and the translations. Each call makes fresh objects, so a
	/// scene never shares state with an earlier one.
	/// </summary>
	public static class GameData
	{
		/// <summary>
		/// The folder of the JSON files: Config/ beside the program.
		/// </summary>
		public static string Folder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Config"); }
		}

		public static string ReadFile(string fileName)
		{
			return File.ReadAllText(Path.Combine(Folder, fileName));
		}

		/// <summary>
		/// A ScriptableObject of type T, named after the file, with the file's fields.
		/// </summary>
		public static T Load<T>(string fileName) where T : ScriptableObject
		{
			string json = ReadFile(fileName);
			T asset = ScriptableObject.CreateInstance<T>();
			JsonUtility.FromJsonOverwrite(json, asset);
			asset.name = Path.GetFileNameWithoutExtension(fileName);
			return asset;
		}

		public static ConfigLevel LoadConfigLevel()
		{
			return Load<ConfigLevel>("ConfigLevel.json");
		}

		public static ConfigUI LoadConfigUI()
		{
			return Load<ConfigUI>("ConfigUI.json");
		}

		/// <summary>
		/// Preset n (1 best .. 4 worst) of ColorLogic.
		/// </summary>
		public static ConfigColors LoadColors(int n)
		{
			return Load<ConfigColors>("ConfigColors" + n + ".json");
		}

		/// <summary>
		/// A file that maps keys to {en, es, ch, ja, ru}: one TextTranslation per key.
		/// </summary>
		public static Dictionary<string, TextTranslation> LoadTranslations(string fileName)
		{
			Dictionary<string, TextTranslation> result = new Dictionary<string, TextTranslation>();
			using (JsonDocument doc = JsonDocument.Parse(ReadFile(fileName)))
			{
				foreach (JsonProperty entry in doc.RootElement.EnumerateObject())
				{
					TextTranslation translation = ScriptableObject.CreateInstance<TextTranslation>();
					JsonUtility.FromJsonOverwrite(entry.Value.GetRawText(), translation);
					translation.name = entry.Name;
					result[entry.Name] = translation;
				}
			}
			return result;
		}

		/// <summary>
		/// TextLogic's translations, by field name.
		/// </summary>
		public static Dictionary<string, TextTranslation> LoadTexts()
		{
			return LoadTranslations("Texts.json");
		}

		/// <summary>
		/// The static captions (TextLabel texts), by caption key.
		/// </summary>
		public static Dictionary<string, TextTranslation> LoadCaptions()
		{
			return LoadTranslations("Captions.json");
		}

		/// <summary>
		/// Sets every TextTranslation field of textLogic from the translation of the same name; a missing one throws.
		/// </summary>
		public static void FillTexts(TextLogic textLogic, Dictionary<string, TextTranslation> texts)
		{
			foreach (FieldInfo field in typeof(TextLogic).GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (field.FieldType == typeof(TextTranslation))
				{
					TextTranslation translation;
					if (!texts.TryGetValue(field.Name, out translation))
					{
						throw new InvalidDataException("Texts.json has no entry " + field.Name);
					}
					field.SetValue(textLogic, translation);
				}
			}
		}
	}
}
