/*
 * Drives the game from a console. Arguments can pick a starting mission and the prefs file. Main
 * is then created, started and stepped one frame before the first screen print. Each non-blank
 * input line is echoed and handed to run, which fills the static Input collections and steps
 * frames, and the screen is printed again. The loop ends at the end of input or once
 * Application.isQuitting is raised, and only the latter calls OnApplicationQuit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. It creates Main, starts it and runs its frames, feeding the
/// input typed on standard input, one command a line, and prints what is on screen after each.
/// </summary>
public static class Program
{
	/// <summary>
	/// The single Main instance; frame and the helpers reach it through this field, so it must be
	/// set before any of them runs.
	/// </summary>
	static global::Main s_main;

	public static void Main(string[] args)
	{
		// With the invariant culture, the parsing of command numbers and the printing of tap
		// points use '.' as the decimal sign on any machine, so "tap 12.5 40" reads 12.5.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string prefsPath = "playerprefs.txt";
		s_main = new global::Main();
		// Each "--mission S M" option uses the next two arguments, and args[++i] skips them so
		// they are not read as options. A missing value ends in an index exception, and a
		// non-number ends in a format exception.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--mission")
			{
				s_main.m_startInGameScene = true;
				global::Main.selectedSolarSystem = int.Parse(args[++i]);
				global::Main.selectedMission = int.Parse(args[++i]);
			}
			else if (args[i] == "--prefs")
			{
				prefsPath = args[++i];
			}
		}
		// The prefs are loaded before Start, so Start sees them.
		PlayerPrefs.load(prefsPath);
		s_main.Start();
		frame();
		print();
		string line;
		// The quit check comes first, so no further line is read once a frame has raised it.
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			// "  tap  10 20 " gives ["tap","10","20"]. A blank line is skipped with no echo and no
			// frame.
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			// An unknown or malformed command runs no frame, and the screen is not printed again.
			if (!run(words))
			{
				Console.WriteLine("unknown command; commands: tap X Y, key NAME, back, pad on|off, wait N, jetpack, fuel N, land STARS, fail");
				continue;
			}
			print();
		}
		if (Application.isQuitting)
		{
			s_main.OnApplicationQuit();
			Console.WriteLine("The game quit.");
		}
	}

	/// <summary>
	/// Returns false for an unknown command, or for missing or unparsable arguments of tap, key and
	/// wait. A missing argument also gives false for fuel and land, but a non-number there throws.
	/// </summary>
	static bool run(string[] words)
	{
		FlyingRabbid flight = global::Main.m_gameScene.m_flyingRabbid;
		switch (words[0])
		{
		// A tap takes two frames, Began and then Ended, so a button sees a press followed by a
		// release. X and Y are the pixel coordinates that tapPoint prints.
		case "tap":
			if (words.Length < 3 || !float.TryParse(words[1], out float x) || !float.TryParse(words[2], out float y))
				return false;
			Vector2 point = new Vector2(x, y);
			touch(point, TouchPhase.Began);
			frame();
			touch(point, TouchPhase.Ended);
			frame();
			return true;
		case "key":
			// "key B" adds "joystick button 1", the name ControllerMapping uses for buttonB. "key
			// left" sets dpad_x to -1, and "key up" sets dpad_y to +1.
			Dictionary<string, string> buttons = new Dictionary<string, string> { { "A", "0" }, { "B", "1" }, { "X", "2" }, { "Y", "3" }, { "L1", "4" }, { "R1", "5" } };
			Dictionary<string, string> axes = new Dictionary<string, string> { { "left", "dpad_x" }, { "right", "dpad_x" }, { "down", "dpad_y" }, { "up", "dpad_y" } };
			if (words.Length < 2 || (!buttons.ContainsKey(words[1]) && !axes.ContainsKey(words[1])))
				return false;
			if (buttons.ContainsKey(words[1]))
				Input.keysDown.Add("joystick button " + buttons[words[1]]);
			else
				Input.axes[axes[words[1]]] = words[1] == "left" || words[1] == "down" ? -1f : 1f;
			frame();
			return true;
		case "back":
			Input.keysDown.Add("escape");
			frame();
			return true;
		case "pad":
			// Any word other than "on", or no word, empties the joystick list. frame never clears
			// this list, so the setting lasts until the next pad command.
			Input.joystickNames = words.Length > 1 && words[1] == "on" ? new string[] { "Gamepad" } : new string[0];
			frame();
			return true;
		case "wait":
			if (words.Length < 2 || !int.TryParse(words[1], out int frames))
				return false;
			// Stops early if the game quits. N of zero or less runs no frame, but the screen is
			// still printed.
			for (int i = frames; i > 0 && !Application.isQuitting; i--)
				frame();
			return true;
		case "jetpack":
			flightCommand(flight.pickJetpack());
			return true;
		case "fuel":
			if (words.Length < 2)
				return false;
			flightCommand(flight.setFuel(float.Parse(words[1])));
			return true;
		case "land":
			if (words.Length < 2)
				return false;
			flightCommand(flight.land(int.Parse(words[1])));
			return true;
		case "fail":
			flightCommand(flight.fail());
			return true;
		}
		return false;
	}

	/// <summary>
	/// Runs the frame after a flight command, or tells that the flight is not under way.
	/// </summary>
	static void flightCommand(bool done)
	{
		if (!done)
			Console.WriteLine("the flight is not under way: launch it first");
		frame();
	}

	static void touch(Vector2 point, TouchPhase phase)
	{
		Touch touch = new Touch();
		touch.position = point;
		touch.phase = phase;
		Input.touches.Add(touch);
	}

	/// <summary>
	/// One frame of the engine with this frame's input, which is then cleared.
	/// </summary>
	static void frame()
	{
		// The input is cleared after Update, so it lasts exactly one frame.
		s_main.Update();
		Input.touches.Clear();
		Input.keysDown.Clear();
		Input.axes.Clear();
	}

	/// <summary>
	/// Prints the scene and its state, the texts and images shown, and each visible button with the
	/// frame it shows and the point to tap.
	/// </summary>
	static void print()
	{
		Scene scene = global::Main.m_sceneManager.getCurrentScene();
		State state = scene.m_stateMachine.getCurrentState();
		string stateName = "none";
		// The state's name is found by reflection: a public State field of the scene that holds
		// the current state, such as state_game. If no field holds it, the name is "none".
		foreach (FieldInfo field in scene.GetType().GetFields())
		{
			if (field.FieldType == typeof(State) && field.GetValue(scene) == state && state != null)
				stateName = field.Name;
		}
		Console.WriteLine("== " + (scene == global::Main.m_menuScene ? "menu" : "game") + " scene, " + stateName + (UiNotifications.popupOnScreen ? ", pop-up " + UiNotifications.popupType : "") + ", coins " + Options.s_coins);
		List<string> texts = new List<string>();
		List<string> images = new List<string>();
		foreach (FSpriteEngine engine in FSpriteEngine.s_engines)
		{
			foreach (FSprite sprite in engine.m_sprites)
			{
				// Sprites of button entities are skipped here because the buttons are listed
				// below. Texts are de-duplicated with their newlines flattened, but image names
				// are not de-duplicated.
				if (sprite != null && sprite.isShown() && (sprite.entity == null || !isButton(sprite.entity)))
				{
					if (sprite.text != null && !texts.Contains("\"" + sprite.text.Replace("\n", " ") + "\""))
						texts.Add("\"" + sprite.text.Replace("\n", " ") + "\"");
					else if (sprite.frame.name != null)
						images.Add(sprite.frame.name);
				}
			}
		}
		Console.WriteLine("texts: " + string.Join(" ", texts));
		Console.WriteLine("images: " + string.Join(" ", images));
		// Only visible buttons are listed. Labels are their shown texts, and each shown non-text
		// sprite on the button's own sprite engine, with a frame other than the active one, adds "
		// +NAME".
		foreach (MenuButton button in MenuButton.s_buttons)
		{
			if (!button.isVisible)
				continue;
			FEntity entity = button.m_entityEngine.m_entities[button.entityId];
			List<string> labels = new List<string>();
			string extras = "";
			foreach (FSprite sprite in entity.sprites)
			{
				if (sprite.text != null && sprite.isShown() && !labels.Contains(sprite.text))
					labels.Add(sprite.text);
				else if (sprite.text == null && sprite.isShown() && sprite.engine == button.m_spriteEngine && sprite.frame.name != button.activeFrame.name)
					extras += " +" + sprite.frame.name;
			}
			Console.WriteLine("button " + button.shownFrame().name + (labels.Count > 0 ? " \"" + string.Join(" ", labels) + "\"" : "") + extras + " tap " + tapPoint(button) + (button.active ? "" : " (inactive)") + (button.isHighlighted ? " (selected)" : "") + (button.isBlinking ? " (blinking)" : ""));
		}
	}

	/// <summary>
	/// A point of the button's touch area that no later-made button covers, so that a tap there
	/// reaches it: its centre when free.
	/// </summary>
	static string tapPoint(MenuButton button)
	{
		FEntity entity = button.m_entityEngine.m_entities[button.entityId];
		// Tries nine points, centre first, by rows dy 0, -0.4, 0.4 of the touch size. Adding half
		// the screen turns the centred position into pixels: width 800 and x -350 give 50.
		float[] offsets = new float[] { 0f, -0.4f, 0.4f };
		foreach (float dy in offsets)
		{
			foreach (float dx in offsets)
			{
				Vector2 point = new Vector2(entity.position.x + dx * entity.touchSize.x, entity.position.y + dy * entity.touchSize.y);
				// An inactive button gets its centre without a check.
				if (MenuButton.getButtonAt(point) == button || !button.active)
					return Math.Round(point.x + Screen.width / 2f) + " " + Math.Round(point.y + Screen.height / 2f);
			}
		}
		return Math.Round(entity.position.x + Screen.width / 2f) + " " + Math.Round(entity.position.y + Screen.height / 2f);
	}

	/// <summary>
	/// Compares each button's entity by reference, a scan over every button.
	/// </summary>
	static bool isButton(FEntity entity)
	{
		foreach (MenuButton button in MenuButton.s_buttons)
		{
			if (button.m_entityEngine.m_entities[button.entityId] == entity)
				return true;
		}
		return false;
	}
}
