using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class ToolBox
{
	/// <summary>
	/// A colour from 0-255 components.
	/// </summary>
	public static Color getDoubleColor(int r, int g, int b, int a = 255)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	/// <summary>
	/// Minutes and seconds with hundredths, e.g. 65.5 gives "01:05.50".
	/// </summary>
	public static string getTimeStringFromSeconds(float seconds)
	{
		int hundredths = (int)(seconds * 100f);
		return string.Format("{0:00}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}

	/// <summary>
	/// Wraps value into min..max, both included: one past max gives min, one below min gives max.
	/// </summary>
	public static int getRolledValue(int value, int min, int max)
	{
		int range = max - min + 1;
		return ((value - min) % range + range) % range + min;
	}

	/// <summary>
	/// The title, then one "key : value" line per entry.
	/// </summary>
	public static string DictionaryToString(Dictionary<string, string> dictionary, string title)
	{
		StringBuilder builder = new StringBuilder(title);
		foreach (KeyValuePair<string, string> entry in dictionary)
		{
			builder.Append("\n").Append(entry.Key).Append(" : ").Append(entry.Value);
		}
		return builder.ToString();
	}
}
