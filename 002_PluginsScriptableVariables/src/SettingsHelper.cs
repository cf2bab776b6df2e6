/*
 * Keeps every entry in an in-memory dictionary and rewrites the whole file after each SetValue or
 * CreateEntry. JsonUtility cannot serialize a dictionary, so the keys and values are written as
 * two parallel arrays in a wrapper object. On load they are paired again by index.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	/// <summary>
	/// Stores name and value pairs by integer id in a JSON file under
	/// Application.persistentDataPath, loaded once on first use.
	/// </summary>
	public static class SettingsHelper
	{
		private static readonly string SavePath;

		private static Dictionary<int, ValueDescription> data;

		/// <summary>
		/// The static constructor runs before the first member is used. The file is read only then,
		/// so changes made to it on disk later are not picked up.
		/// </summary>
		static SettingsHelper()
		{
			SavePath = Application.persistentDataPath + "/settings.data";

			LoadData();
		}

		public static bool Exists(int id)
			=> data.ContainsKey(id);

		/// <summary>
		/// The id must already exist; check it with Exists first. An unknown id makes the
		/// dictionary indexer throw KeyNotFoundException, in GetValue and in SetValue.
		/// </summary>
		public static string GetValue(int id)
			=> data[id].value;

		public static void SetValue(int id, string value)
		{
			data[id].value = value;
			SaveData();
		}

		/// <summary>
		/// An id that is already present makes Add throw ArgumentException before anything is
		/// saved.
		/// </summary>
		public static void CreateEntry(int id, string value, string name)
		{
			data.Add(id, new ValueDescription(name, value));
			SaveData();
		}

		private static void LoadData()
		{
			if (!File.Exists(SavePath))
			{
				data = new Dictionary<int, ValueDescription>();
				return;
			}

			data = FromJson(File.ReadAllText(SavePath));
		}

		private static void SaveData()
			=> File.WriteAllText(SavePath, ToJson(data));

		private static Dictionary<int, ValueDescription> FromJson(string json)
		{
			var wrap = JsonUtility.FromJson<Wrapper>(json);

			var output = new Dictionary<int, ValueDescription>();

			// When parsing gives no wrapper, the settings start from an empty dictionary.
			if (wrap == null)
				return output;

			// The arrays line up by index because ToJson built them from the same dictionary's
			// Keys and Values, which enumerate in matching order.
			for (var i = 0; i < wrap.ids.Length; i++)
				output.Add(wrap.ids[i], wrap.variables[i]);

			return output;
		}

		private static string ToJson(Dictionary<int, ValueDescription> data)
		{
			var wrap = new Wrapper
			{
				variables = data.Values.ToArray(),
				ids = data.Keys.ToArray()
			};

			// The second argument asks for indented, human-readable JSON.
			return JsonUtility.ToJson(wrap, true);
		}

		[Serializable]
		private class ValueDescription
		{
			public string name;
			public string value;

			public ValueDescription(string name, string value)
			{
				this.name = name;
				this.value = value;
			}
		}

		[Serializable]
		private class Wrapper
		{
			public ValueDescription[] variables;
			public int[] ids;
		}
	}
}
