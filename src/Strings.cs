using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts shown on screen, read from the Strings resource of the current language: one
/// NAME=text line per StringID, with \n for a new line.
/// </summary>
public static class Strings
{
	public static Language currentLanguage = Language.En;
	private static Dictionary<string, string> s_texts = new Dictionary<string, string>();

	public static void load()
	{
		s_texts.Clear();
		TextAsset asset = (TextAsset)Resources.Load("Strings");
		foreach (string line in asset.text.Split('\n'))
		{
			int equals = line.IndexOf('=');
			if (equals > 0)
			{
				s_texts[line.Substring(0, equals)] = line.Substring(equals + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}

	/// <summary>
	/// An id with no text gives its own name.
	/// </summary>
	public static string get(StringID id)
	{
		string text;
		return s_texts.TryGetValue(id.ToString(), out text) ? text : id.ToString();
	}
}
