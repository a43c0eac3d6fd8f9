using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button made of an entity with its frame, images and texts. wasReleased is set in a frame
/// where a touch ends inside its touch area while it is active and visible, and cleared the next
/// frame.
/// </summary>
public class MenuButton
{
	/// <summary>
	/// Every button not yet destroyed, updated once a frame by Main.
	/// </summary>
	public static List<MenuButton> s_buttons = new List<MenuButton>();

	public Vector2 originalPosition;
	public Vector2 finalPosition;
	public FFrame activeFrame;
	public FFrame pressedFrame;
	public bool wasReleased = false;
	public bool active = true;
	public bool isVisible = true;
	public bool isHighlighted = false;
	public bool isBlinking = false;
	public FSpriteEngine m_spriteEngine;
	public FEntityEngine m_entityEngine;
	public int entityId;
	public Vector2 touchSize;
	private int m_spriteId;

	public MenuButton(FFrame frame, Vector2 pos, float scale, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FAlign hAlign, FAlign vAlign, bool b)
	{
		originalPosition = pos;
		finalPosition = pos;
		activeFrame = frame;
		pressedFrame = frame;
		m_spriteEngine = spriteEngine;
		m_entityEngine = entityEngine;
		entityId = entityEngine.addEntity(EntityType.UiElement, pos);
		m_spriteId = entityEngine.createEntitySprite(entityId, spriteEngine, pos, frame);
		setScale(scale);
		setTouchArea(new Vector2(frame.width, frame.height) * scale * Main.m_globalSizeScale);
		s_buttons.Add(this);
	}

	/// <summary>
	/// A touch that ends goes to the last made of the active, visible buttons under it.
	/// </summary>
	public static void updateButtons()
	{
		foreach (MenuButton button in s_buttons)
		{
			button.wasReleased = false;
		}
		foreach (Touch touch in FTouchManager.s_touches)
		{
			MenuButton button = touch.phase == TouchPhase.Ended ? getButtonAt(touch.position) : null;
			if (button != null)
			{
				button.wasReleased = true;
			}
		}
	}

	/// <summary>
	/// The button a touch at the point reaches, or null.
	/// </summary>
	public static MenuButton getButtonAt(Vector2 point)
	{
		for (int i = s_buttons.Count - 1; i >= 0; i--)
		{
			MenuButton button = s_buttons[i];
			if (button.active && button.isVisible && button.m_entityEngine.isInside(button.entityId, point))
			{
				return button;
			}
		}
		return null;
	}

	/// <summary>
	/// The frame the button shows: its pressed frame while highlighted.
	/// </summary>
	public FFrame shownFrame()
	{
		return isHighlighted ? pressedFrame : activeFrame;
	}

	public void setOrder(int order)
	{
		m_entityEngine.setEntityOrder(entityId, order);
		m_spriteEngine.setSpriteOrder(m_spriteId, order);
	}

	public void setPressedFrame(FFrame frame)
	{
		pressedFrame = frame;
	}

	public void setHighlightedBackground(bool highlighted)
	{
		isHighlighted = highlighted;
	}

	public void setVisibility(bool visible)
	{
		isVisible = visible;
		FEntity entity = m_entityEngine.m_entities[entityId];
		if (entity != null)
		{
			foreach (FSprite sprite in entity.sprites)
			{
				sprite.visible = visible;
			}
		}
	}

	public void setActive(bool a, bool b = true)
	{
		active = a;
	}

	public void Blink(bool blink)
	{
		isBlinking = blink;
	}

	public void setScale(float scale)
	{
		m_entityEngine.setEntityPhysicalScale(entityId, scale * Main.m_globalSizeScale);
	}

	public void setRotation(float angle)
	{
		m_spriteEngine.m_sprites[m_spriteId].rotation = angle;
	}

	public void setTouchArea(Vector2 size)
	{
		touchSize = size;
		m_entityEngine.setEntityTouchRect(entityId, size, true);
	}

	public void scaleTouchAreaBy(float factor)
	{
		setTouchArea(touchSize * factor);
	}

	public int addText(string text, Vector2 offset, float scale, FFontEngine font)
	{
		return addText(text, offset, scale, font, FAlign.CENTER, FAlign.CENTER);
	}

	public int addText(string text, Vector2 offset, float scale, FFontEngine font, FAlign hAlign, FAlign vAlign)
	{
		int id = font.createString(text, originalPosition + offset, scale, hAlign, vAlign);
		m_entityEngine.addEntitySprite(entityId, id, font.m_spriteEngine, true);
		font.m_spriteEngine.m_sprites[id].visible = isVisible;
		return id;
	}

	public void addShadowText(string text, Vector2 offset, float scale, FFontEngine font, FAlign hAlign, FAlign vAlign, Color color)
	{
		font.setStringColor(addText(text, offset, scale, font, hAlign, vAlign), color);
	}

	public int addImage(FFrame frame, Vector2 offset)
	{
		int id = m_entityEngine.createEntitySprite(entityId, m_spriteEngine, originalPosition + offset, frame);
		m_spriteEngine.m_sprites[id].visible = isVisible;
		return id;
	}

	public int addImage(FFrame frame, Vector2 offset, float scale, int order)
	{
		int id = addImage(frame, offset);
		m_spriteEngine.setSpriteScale(id, scale);
		m_spriteEngine.setSpriteOrder(id, order);
		return id;
	}

	/// <summary>
	/// The pad button's icon beside the button, shown only while a pad is connected.
	/// </summary>
	public void addControllerShortCut(FFrame frame, Vector2 pos)
	{
		int id = m_entityEngine.createEntitySprite(entityId, Main.m_shortCutSpriteEngine, originalPosition + pos, frame);
		Main.m_shortCutSpriteEngine.setSpriteVisibility(id, isVisible && ControllerMapping.isControllerConnected(), false);
	}

	public void playSound(bool b)
	{
		Main.m_soundEngine.playSound(AudioStorage.get(HSound.ITEM_UPGRADE_1), 1f);
	}

	public void destroy()
	{
		m_entityEngine.removeEntity(entityId);
		s_buttons.Remove(this);
	}
}
