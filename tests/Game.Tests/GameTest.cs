using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test starts from the game's first static values, with empty saved
/// prefs in a file of its own, and drives Main frame by frame as the host does.
/// </summary>
public class GameTest : IDisposable
{
	static Dictionary<FieldInfo, object> s_initialValues = new Dictionary<FieldInfo, object>();

	static GameTest()
	{
		foreach (System.Type type in typeof(Main).Assembly.GetTypes())
		{
			if (type.IsGenericTypeDefinition)
				continue;
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
					s_initialValues[field] = copy(field.GetValue(null));
			}
		}
	}

	static object copy(object value)
	{
		if (value is Array array)
			return array.Clone();
		if (value is IList || value is IDictionary || value is HashSet<string>)
			return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	protected Main m_main;
	protected string m_prefsPath = Path.GetTempFileName();

	public GameTest()
	{
		foreach (KeyValuePair<FieldInfo, object> entry in s_initialValues)
			entry.Key.SetValue(null, copy(entry.Value));
		PlayerPrefs.load(m_prefsPath);
	}

	public void Dispose()
	{
		File.Delete(m_prefsPath);
	}

	/// <summary>
	/// Starts the game as the host does, in the menu or at a mission, and runs its first frame.
	/// </summary>
	protected void start(int solarSystem = -1, int mission = 0)
	{
		m_main = new Main();
		if (solarSystem >= 0)
		{
			m_main.m_startInGameScene = true;
			Main.selectedSolarSystem = solarSystem;
			Main.selectedMission = mission;
		}
		m_main.Start();
		frame();
	}

	protected void frame(int count = 1)
	{
		for (int i = 0; i < count; i++)
		{
			m_main.Update();
			Input.touches.Clear();
			Input.keysDown.Clear();
			Input.axes.Clear();
		}
	}

	/// <summary>
	/// A touch on the button's place: it begins in one frame and ends in the next.
	/// </summary>
	protected void tap(MenuButton button)
	{
		FEntity entity = button.m_entityEngine.m_entities[button.entityId];
		tap(entity.position.x + Screen.width / 2f, entity.position.y + Screen.height / 2f);
	}

	protected void tap(float x, float y)
	{
		Touch touch = new Touch();
		touch.position = new Vector2(x, y);
		touch.phase = TouchPhase.Began;
		Input.touches.Add(touch);
		frame();
		touch.phase = TouchPhase.Ended;
		Input.touches.Add(touch);
		frame();
	}

	/// <summary>
	/// A pad button ("A", "B", "X", "R1") or d-pad direction ("left", "right", "up", "down").
	/// </summary>
	protected void key(string name)
	{
		Dictionary<string, string> axes = new Dictionary<string, string> { { "left", "dpad_x" }, { "right", "dpad_x" }, { "down", "dpad_y" }, { "up", "dpad_y" } };
		if (axes.ContainsKey(name))
			Input.axes[axes[name]] = name == "left" || name == "down" ? -1f : 1f;
		else
			Input.keysDown.Add("joystick button " + Array.IndexOf(new string[] { "A", "B", "X", "Y", "L1", "R1" }, name));
		frame();
	}

	protected static T field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
	}

	protected static State currentState()
	{
		return Main.m_sceneManager.getCurrentScene().m_stateMachine.getCurrentState();
	}
}
