using System.Collections.Generic;
using UnityEngine;

// Stand-in for the analytics SDK: writes each call, with its parameters, to the log as one line.
public static class Analytics
{
	/// <summary>
	/// Events are only written to the Unity log here; nothing is recorded or sent, as the analytics
	/// SDK would do.
	/// </summary>
	public static void logEvent(string name, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> entry in parameters)
		{
			pairs.Add(entry.Key + "=" + entry.Value);
		}
		Debug.Log("Analytics " + name + " " + string.Join(", ", pairs));
	}

	public static void buyItems(string item, double value) { Debug.Log("Analytics buyItems " + item + " " + value); }

	public static void payCoins(double money, double coins) { Debug.Log("Analytics payCoins " + money + " " + coins); }

	public static void payItems(double money, string pack) { Debug.Log("Analytics payItems " + money + " " + pack); }

	public static void levelStart(string id) { Debug.Log("Analytics levelStart " + id); }

	public static void levelFinish(string id) { Debug.Log("Analytics levelFinish " + id); }

	public static void levelFail(string id) { Debug.Log("Analytics levelFail " + id); }

	public static void bonus(double coins) { Debug.Log("Analytics bonus " + coins); }
}
