using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game info console: keeps each message under its category and prints it to the log.
/// </summary>
public static class InfoConsole
{
	public static Dictionary<InfoConsoleCategory, List<string>> s_messages = new Dictionary<InfoConsoleCategory, List<string>>();

	public static void Log(string message, InfoConsoleCategory category)
	{
		if (!s_messages.ContainsKey(category))
		{
			s_messages[category] = new List<string>();
		}
		s_messages[category].Add(message);
		Debug.Log("[" + category + "] " + message);
	}
}
