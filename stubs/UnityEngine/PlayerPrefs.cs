// Stand-in for the Unity engine: PlayerPrefs kept in a text file that outlives the run, at the
// path in the environment variable PLAYER_PREFS, else player-prefs.txt in the working folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static SortedDictionary<string, object> _values;

		private static string path
		{
			get { return Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "player-prefs.txt"; }
		}

		/// <summary>
		/// Read from the file at first use; one line a key: its name, "int" or "float", its value,
		/// separated by tabs.
		/// </summary>
		private static SortedDictionary<string, object> values
		{
			get
			{
				if (_values == null)
				{
					_values = new SortedDictionary<string, object>();
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path))
						{
							string[] parts = line.Split('\t');
							if (parts.Length == 3)
							{
								_values[parts[0]] = parts[1] == "int"
									? (object)int.Parse(parts[2], CultureInfo.InvariantCulture)
									: float.Parse(parts[2], CultureInfo.InvariantCulture);
							}
						}
					}
				}
				return _values;
			}
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		/// <summary>
		/// 0 for a missing key.
		/// </summary>
		public static int GetInt(string key)
		{
			return values.TryGetValue(key, out object value) && value is int number ? number : 0;
		}

		public static float GetFloat(string key)
		{
			return values.TryGetValue(key, out object value) && value is float number ? number : 0;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			values[key] = value;
		}

		/// <summary>
		/// Every key with its value, for the host to show.
		/// </summary>
		public static IEnumerable<KeyValuePair<string, object>> All()
		{
			return values;
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string kind = pair.Value is int ? "int" : "float";
				lines.Add(pair.Key + "\t" + kind + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(path, lines);
		}

		/// <summary>
		/// A new run of the player reads the file again.
		/// </summary>
		internal static void Forget()
		{
			_values = null;
		}
	}
}
