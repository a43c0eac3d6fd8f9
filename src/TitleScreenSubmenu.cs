/*
 * The submenu keeps its entries and its optional top sprite together, so that setVisibility and
 * destroy reach all of them. Each added entry is placed relative to the submenu's position and
 * takes on the submenu's current visibility. Entries draw in the given sprite engine, and the top
 * piece draws in the separate background engine. The nested entry class wraps a MenuButton drawn
 * at half scale and can add a background or an OFF image. ParentalLockManager uses the OFF image
 * for the lock entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A column of buttons that opens above a title screen button, with a background behind each
/// entry and a top piece.
/// </summary>
public class TitleScreenSubmenu
{
	/// <summary>
	/// One entry of the column. RealHeight is the height it takes on screen.
	/// </summary>
	public class TitleScreenSubmenuButton
	{
		public MenuButton m_button;
		private FFrame m_frame;
		private int m_offImageId = -1;

		public float RealHeight
		{
			// Half the frame's height, matching the 0.5 scale given to the MenuButton, times the
			// global scale; a 100-pixel frame at scale 2 takes 100.
			get { return m_frame.height * 0.5f * Main.m_globalSizeScale; }
		}

		public TitleScreenSubmenuButton(FFrame frame, Vector2 pos, FEntityEngine entityEngine, FSpriteEngine spriteEngine)
		{
			m_frame = frame;
			m_button = new MenuButton(frame, pos, 0.5f, entityEngine, spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		}

		public void addBackground(FFrame frame, FSpriteEngine engine, float a, float b)
		{
			int id = m_button.m_entityEngine.createEntitySprite(m_button.entityId, engine, m_button.originalPosition, frame);
			engine.setSpriteOrder(id, -1);
			// The background copies the button's visibility only at the moment it is added.
			engine.setSpriteVisibility(id, m_button.isVisible, false);
		}

		/// <summary>
		/// Off shows offFrame over the entry at offset; on removes it.
		/// </summary>
		public void setState(bool on, FFrame offFrame, Vector2 offset)
		{
			// An id of -1 means no OFF image is shown, so repeated calls with the same state add
			// or remove nothing.
			if (!on && m_offImageId == -1)
			{
				m_offImageId = m_button.addImage(offFrame, offset);
			}
			else if (on && m_offImageId != -1)
			{
				m_button.m_spriteEngine.removeSprite(m_offImageId);
				m_offImageId = -1;
			}
		}
	}

	private FEntityEngine m_entityEngine;
	private FSpriteEngine m_spriteEngine;
	private FSpriteEngine m_bgEngine;
	private Vector2 m_position;
	private List<TitleScreenSubmenuButton> m_buttons = new List<TitleScreenSubmenuButton>();
	private int m_topSpriteId = -1;
	private bool m_isVisible = true;

	public bool IsVisible
	{
		get { return m_isVisible; }
	}

	public TitleScreenSubmenu(FEntityEngine entityEngine, FSpriteEngine spriteEngine, FSpriteEngine bgEngine, Vector2 pos)
	{
		m_entityEngine = entityEngine;
		m_spriteEngine = spriteEngine;
		m_bgEngine = bgEngine;
		m_position = pos;
	}

	public TitleScreenSubmenuButton addButton(FFrame frame, Vector2 pos)
	{
		TitleScreenSubmenuButton button = new TitleScreenSubmenuButton(frame, m_position + pos, m_entityEngine, m_spriteEngine);
		button.m_button.setVisibility(m_isVisible);
		m_buttons.Add(button);
		return button;
	}

	public void addTop(FFrame frame, Vector2 pos)
	{
		m_topSpriteId = m_bgEngine.addSprite(m_position + pos, frame);
		m_bgEngine.setSpriteVisibility(m_topSpriteId, m_isVisible, false);
	}

	public void setVisibility(bool visible)
	{
		m_isVisible = visible;
		foreach (TitleScreenSubmenuButton button in m_buttons)
		{
			button.m_button.setVisibility(visible);
		}
		// -1 means addTop was never called or destroy already removed the top sprite.
		if (m_topSpriteId != -1)
		{
			m_bgEngine.setSpriteVisibility(m_topSpriteId, visible, false);
		}
	}

	public void destroy()
	{
		foreach (TitleScreenSubmenuButton button in m_buttons)
		{
			button.m_button.destroy();
		}
		m_buttons.Clear();
		if (m_topSpriteId != -1)
		{
			m_bgEngine.removeSprite(m_topSpriteId);
		}
		// Reset so that a later setVisibility or destroy does not touch the removed sprite.
		m_topSpriteId = -1;
	}
}
