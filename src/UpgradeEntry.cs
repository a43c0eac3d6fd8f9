/*
 * Puts the image, name and level texts under one entity of the given engine. The image sits 100
 * pixels (times the global scale) left of pos, the name above centre and the level below. The
 * level is shown counting from 1, so level 2 of max 9 reads 3/10. The button sits 100 pixels to
 * the right. At the max level it gets the OFF frame and the max text and is made inactive;
 * otherwise it shows the buy text followed by the price.
 */
using UnityEngine;

/// <summary>
/// One upgrade of the gear shop: the gear's image, name and level, and its buy button, which
/// shows the next level's price, or is off once the last level is reached.
/// </summary>
public class UpgradeEntry
{
	public MenuButton m_button;
	private FEntityEngine m_entityEngine;
	private int m_entityId;

	public UpgradeEntry(FFrame image, string name, int level, int maxLevel, int prize, Vector2 pos, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine)
	{
		float scale = Main.m_globalSizeScale;
		m_entityEngine = entityEngine;
		m_entityId = entityEngine.addEntity(EntityType.UiElement, pos);
		entityEngine.createEntitySprite(m_entityId, spriteEngine, pos + new Vector2(-100f, 0f) * scale, image);
		entityEngine.addEntitySprite(m_entityId, fontEngine.createString(name, pos + new Vector2(0f, 12f) * scale, 0.5f * scale, FAlign.CENTER, FAlign.CENTER), fontEngine.m_spriteEngine, true);
		entityEngine.addEntitySprite(m_entityId, fontEngine.createString((level + 1) + "/" + (maxLevel + 1), pos + new Vector2(0f, -12f) * scale, 0.4f * scale, FAlign.CENTER, FAlign.CENTER), fontEngine.m_spriteEngine, true);
		bool isMax = level >= maxLevel;
		m_button = new MenuButton(FrameData.get(isMax ? SpriteFrame.GEAR_GREEN_BUTTON_OFF : SpriteFrame.GEAR_GREEN_BUTTON_ON), pos + new Vector2(100f, 0f) * scale, 0.25f, entityEngine, spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		m_button.addText(isMax ? Strings.get(StringID.SHOP_UPGRADE_MAX_BUTTON) : Strings.get(StringID.SHOP_UPGRADE_BUY_BUTTON) + " " + prize, Vector2.zero, 0.4f * scale, fontEngine);
		m_button.addControllerShortCut(FrameData.get(SpriteFrame.CONTROLLER_BUTTON_A), new Vector2(25f, -25f) * scale);
		m_button.setActive(!isMax);
	}

	public void destroy()
	{
		// The button has its own entity, so it is destroyed separately from the entity holding the
		// image and the texts.
		m_entityEngine.removeEntity(m_entityId);
		m_button.destroy();
	}
}
