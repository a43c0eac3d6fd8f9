/*
 * Keeps a panel origin and the engines its buttons share. addBasicButton places each button
 * relative to that origin and keeps it, so destroy can remove them all together.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A horizontal panel of buttons that slides in from the bottom of the screen.
/// </summary>
public class MenuPanelHoriz
{
	private Vector2 m_position;
	private FEntityEngine m_entityEngine;
	private FSpriteEngine m_spriteEngine;
	private FFontEngine m_fontEngine;
	private List<MenuButton> m_buttons = new List<MenuButton>();

	public MenuPanelHoriz(Vector2 pos, int depth, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine)
	{
		m_position = pos;
		m_entityEngine = entityEngine;
		m_spriteEngine = spriteEngine;
		m_fontEngine = fontEngine;
	}

	public MenuButton addBasicButton(string text, Vector2 pos, float scale, float a, float b, bool c, SpriteFrame frame, bool d, object e, float f)
	{
		// The button gets half the given scale, and MenuButton multiplies that by the global scale
		// again. For example, scale 1 at global scale 2 gives a physical scale of 1.
		MenuButton button = new MenuButton(FrameData.get(frame), m_position + pos, 0.5f * scale, m_entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		// An empty text adds no string sprite to the button.
		if (text != string.Empty)
		{
			button.addText(text, Vector2.zero, 0.5f * Main.m_globalSizeScale, m_fontEngine);
		}
		m_buttons.Add(button);
		return button;
	}

	public void animateIn()
	{
	}

	public void destroy()
	{
		foreach (MenuButton button in m_buttons)
		{
			button.destroy();
		}
		// Clearing the list after destroying the buttons makes a second destroy call do nothing.
		m_buttons.Clear();
	}
}
