using System.Collections.Generic;
using System.IO;

// Stand-in for the Unity engine's PlayerPrefs: saved values kept in a file whose path the host
// sets, written after each change, so they last from one run to the next.
namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> s_values = new Dictionary<string, string>();
		private static string s_path;

		public static void load(string path)
		{
			s_path = path;
			s_values.Clear();
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0)
						s_values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			}
		}

		public static string GetString(string key)
		{
			string value;
			return s_values.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static int GetInt(string key)
		{
			int value;
			return int.TryParse(GetString(key), out value) ? value : 0;
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static void SetString(string key, string value)
		{
			s_values[key] = value;
			if (s_path != null)
			{
				List<string> lines = new List<string>();
				foreach (KeyValuePair<string, string> entry in s_values)
					lines.Add(entry.Key + "\t" + entry.Value);
				File.WriteAllLines(s_path, lines);
			}
		}
	}
}
