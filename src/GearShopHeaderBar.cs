/*
 * Builds the shop's top bar as one UI entity that carries the header frame and the centred title,
 * plus a separate back button at its left end. destroy removes both.
 */
using UnityEngine;

/// <summary>
/// The gear shop's top bar: its title and the back button.
/// </summary>
public class GearShopHeaderBar
{
	public MenuButton m_backButton;
	private FEntityEngine m_entityEngine;
	private int m_entityId;

	public GearShopHeaderBar(string title, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine)
	{
		float scale = Main.m_globalSizeScale;
		// Half the screen height less 20 scaled units. For example, a 640 pixel high screen has
		// scale 2, so y is 320 − 40 = 280.
		Vector2 pos = new Vector2(0f, Screen.height * 0.5f - 20f * scale);
		m_entityEngine = entityEngine;
		m_entityId = entityEngine.addEntity(EntityType.UiElement, pos);
		entityEngine.createEntitySprite(m_entityId, spriteEngine, pos, FrameData.get(SpriteFrame.MENU_HEADER_BAR));
		entityEngine.addEntitySprite(m_entityId, fontEngine.createString(title, pos, 0.6f * scale, FAlign.CENTER, FAlign.CENTER), fontEngine.m_spriteEngine, true);
		// The back button shares the bar's y and sits 50 scaled units in from the left edge at
		// -Screen.width * 0.5.
		m_backButton = new MenuButton(FrameData.get(SpriteFrame.MENU_BACK), new Vector2(-Screen.width * 0.5f + 50f * scale, pos.y), 0.25f, entityEngine, spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		m_backButton.setPressedFrame(FrameData.get(SpriteFrame.MENU_BACK_PRESSED));
		// The offset is scaled here because addControllerShortCut adds it to the button position
		// unscaled.
		m_backButton.addControllerShortCut(FrameData.get(SpriteFrame.CONTROLLER_BUTTON_B), new Vector2(25f, -25f) * scale);
	}

	public void destroy()
	{
		m_entityEngine.removeEntity(m_entityId);
		// The button is a separate entity listed in MenuButton.s_buttons, so it must be destroyed
		// on its own or it stays in that list.
		m_backButton.destroy();
	}
}
