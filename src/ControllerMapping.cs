using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pad input and the button maps of the screens. The ControllerMappings resource gives, per state
/// name, the default button ("State default Button") and each button's neighbour in a direction
/// ("State Button Direction Neighbour").
/// </summary>
public static class ControllerMapping
{
	public static string selectedButton = string.Empty;

	/// <summary>
	/// While raised, isKeyDown answers false; it drops at the start of the next frame.
	/// </summary>
	public static bool resetInput = false;
	public static bool isControllerBackKeyPressed = false;

	private static Dictionary<string, string> s_mappings;
	private static Dictionary<string, string> s_buttons = new Dictionary<string, string>
	{
		{ "buttonA", "joystick button 0" },
		{ "buttonB", "joystick button 1" },
		{ "buttonX", "joystick button 2" },
		{ "buttonY", "joystick button 3" },
		{ "buttonL1", "joystick button 4" },
		{ "buttonR1", "joystick button 5" },
	};

	public static void loadControllerMappings(string state)
	{
		if (s_mappings == null)
		{
			s_mappings = new Dictionary<string, string>();
			foreach (string line in ((TextAsset)Resources.Load("ControllerMappings")).text.Split('\n'))
			{
				string[] words = line.Trim().Split(' ');
				if (words.Length == 3)
				{
					s_mappings[words[0] + " " + words[1]] = words[2];
				}
				else if (words.Length == 4)
				{
					s_mappings[words[0] + " " + words[1] + " " + words[2]] = words[3];
				}
			}
		}
	}

	public static string getDefaultButton(string state)
	{
		return find(state + " default");
	}

	/// <summary>
	/// The neighbour of button in direction dir, or an empty string when it has none.
	/// </summary>
	public static string getID(string state, string button, string dir)
	{
		return find(state + " " + button + " " + dir);
	}

	private static string find(string key)
	{
		string value;
		loadControllerMappings(null);
		return s_mappings.TryGetValue(key, out value) ? value : string.Empty;
	}

	public static bool isControllerConnected()
	{
		foreach (string name in Input.GetJoystickNames())
		{
			if (!string.IsNullOrEmpty(name))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Runs at the start of each frame, before any screen reads the pad.
	/// </summary>
	public static void update()
	{
		resetInput = false;
		isControllerBackKeyPressed = Input.GetKeyDown(s_buttons["buttonB"]);
	}

	/// <summary>
	/// Whether the pad button ("buttonA", "buttonR1", ...) or d-pad direction ("dpad_left", ...)
	/// went down this frame.
	/// </summary>
	public static bool isKeyDown(string key, bool b)
	{
		if (resetInput)
		{
			return false;
		}
		switch (key)
		{
		case "dpad_left":
			return Input.GetAxisRaw("dpad_x") < 0f;
		case "dpad_right":
			return Input.GetAxisRaw("dpad_x") > 0f;
		case "dpad_down":
			return Input.GetAxisRaw("dpad_y") < 0f;
		case "dpad_up":
			return Input.GetAxisRaw("dpad_y") > 0f;
		}
		string button;
		return s_buttons.TryGetValue(key, out button) && Input.GetKeyDown(button);
	}
}
