using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game shop panel of consumable items, opened from a boost slot of GameState: a button
/// per item with its price, the selected item's title and description, the buy button and a
/// close button. A bought item goes to a free boost slot.
/// </summary>
public class BoostPanel
{
	public bool IsShown;
	public Dictionary<ConsumableItemId, MenuButton> MenuButtons = new Dictionary<ConsumableItemId, MenuButton>();
	public MenuButton BuyButton;
	public MenuButton m_closeButton;
	public ConsumableItemId m_selectedItem = ConsumableItemId.UNDEFINED;
	private FSpriteEngine m_spriteEngine;
	private int m_backgroundId = -1;
	private int m_infoId = -1;

	/// <summary>
	/// Marks the item as the one the buy button buys and shows its title and description.
	/// </summary>
	public void SelectItem(ConsumableItemId id)
	{
		m_selectedItem = id;
		foreach (KeyValuePair<ConsumableItemId, MenuButton> entry in MenuButtons)
		{
			entry.Value.setHighlightedBackground(entry.Key == id);
		}
		if (!IsShown)
		{
			return;
		}
		FEntityEngine entityEngine = Main.m_gameScene.m_uiEntityEngine;
		FFontEngine font = Main.m_fontEngineSmall;
		float scale = Main.m_globalSizeScale;
		entityEngine.removeEntity(m_infoId);
		m_infoId = entityEngine.addEntity(EntityType.UiElement, Vector2.zero);
		string item = "IGS_ITEM_" + id;
		entityEngine.addEntitySprite(m_infoId, font.createString(Strings.get((StringID)Enum.Parse(typeof(StringID), item + "_TITLE")), new Vector2(0f, 5f) * scale, 0.5f * scale, FAlign.CENTER, FAlign.CENTER), font.m_spriteEngine, true);
		entityEngine.addEntitySprite(m_infoId, font.createString(Strings.get((StringID)Enum.Parse(typeof(StringID), item + "_DESCRIPTION")), new Vector2(0f, -12f) * scale, 0.35f * scale, FAlign.CENTER, FAlign.CENTER), font.m_spriteEngine, true);
	}

	/// <summary>
	/// Opens the panel over the game, with no item selected.
	/// </summary>
	public void show()
	{
		if (IsShown)
		{
			return;
		}
		IsShown = true;
		if (m_spriteEngine == null)
		{
			m_spriteEngine = new FSpriteEngine(ResourcesDataBank.Instance.InGameShopSheetMaterial, Main.m_uiCam, 8, 100, 1024, 1024, false, true, null);
		}
		FEntityEngine entityEngine = Main.m_gameScene.m_uiEntityEngine;
		FFontEngine font = Main.m_fontEngineSmall;
		float scale = Main.m_globalSizeScale;
		m_backgroundId = entityEngine.addEntity(EntityType.UiElement, new Vector2(0f, 40f) * scale);
		entityEngine.createEntitySprite(m_backgroundId, m_spriteEngine, new Vector2(0f, 40f) * scale, FrameData.get(SpriteFrame.IGS_BACKGROUND));
		MenuButtons.Clear();
		int index = 0;
		foreach (ConsumableItemId id in Enum.GetValues(typeof(ConsumableItemId)))
		{
			if (id == ConsumableItemId.UNDEFINED)
			{
				continue;
			}
			string item = "IGS_ITEM_" + id;
			MenuButton button = new MenuButton(FrameData.get((SpriteFrame)Enum.Parse(typeof(SpriteFrame), item)), new Vector2(-100f + 50f * (index % 5), 85f - 45f * (index / 5)) * scale, 0.25f, entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
			button.setPressedFrame(FrameData.get((SpriteFrame)Enum.Parse(typeof(SpriteFrame), item + "_SELECTED")));
			button.addText(GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(id).Prize.ToString(), new Vector2(0f, -16f) * scale, 0.35f * scale, font);
			MenuButtons[id] = button;
			index++;
		}
		BuyButton = new MenuButton(FrameData.get(SpriteFrame.IGS_BUY_BUTTON), new Vector2(0f, -40f) * scale, 0.25f, entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		BuyButton.addText(Strings.get(StringID.P_BUY), Vector2.zero, 0.4f * scale, font);
		m_closeButton = new MenuButton(FrameData.get(SpriteFrame.POPUP_CLOSE_NEW), new Vector2(130f, 110f) * scale, 0.25f, entityEngine, m_spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
		m_selectedItem = ConsumableItemId.UNDEFINED;
	}

	/// <summary>
	/// Closes the panel. The fields keep the destroyed buttons, which pop-up callbacks may still
	/// touch.
	/// </summary>
	public void hide()
	{
		if (!IsShown)
		{
			return;
		}
		IsShown = false;
		FEntityEngine entityEngine = Main.m_gameScene.m_uiEntityEngine;
		entityEngine.removeEntity(m_backgroundId);
		entityEngine.removeEntity(m_infoId);
		m_infoId = -1;
		foreach (MenuButton button in MenuButtons.Values)
		{
			button.destroy();
		}
		BuyButton.destroy();
		m_closeButton.destroy();
	}

	/// <summary>
	/// Runs each frame of GameState while the panel is shown: item buttons select, the buy button
	/// buys, the close button closes but for while the buy button blinks (a guided purchase).
	/// </summary>
	public void update()
	{
		foreach (KeyValuePair<ConsumableItemId, MenuButton> entry in MenuButtons)
		{
			if (entry.Value.wasReleased)
			{
				SelectItem(entry.Key);
			}
		}
		if (BuyButton.wasReleased)
		{
			buySelectedItem();
		}
		if (m_closeButton.wasReleased && !BuyButton.isBlinking)
		{
			hide();
		}
	}

	/// <summary>
	/// Pays the selected item's prize and puts it in a free boost slot, when the player has the
	/// coins and a slot is free.
	/// </summary>
	private void buySelectedItem()
	{
		GameState gameState = (GameState)Main.m_gameScene.state_game;
		if (m_selectedItem == ConsumableItemId.UNDEFINED || Array.IndexOf(gameState.SelectedBoosts, ConsumableItemId.UNDEFINED) < 0)
		{
			return;
		}
		if (!ItemManager.Instance.Activate(m_selectedItem))
		{
			return;
		}
		gameState.SetActiveBoost(m_selectedItem);
		int prize = GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(m_selectedItem).Prize;
		if (m_selectedItem == ConsumableItemId.BLACK_HOLE)
		{
			Options.tracking_shop_boughtBlackHoleCount++;
		}
		else
		{
			Options.tracking_shop_boughtBoostCount++;
		}
		Options.save();
		MSDKTracking.ItemID = m_selectedItem.ToString();
		MSDKTracking.softCurrencyValue = prize;
		MSDKTracking.whereSpent = "InGameShop";
		MSDKTracking.softCurrencyBuyingCount += prize;
		MSDKTracking.numItemBought++;
		MSDKTracking.logEvent_SECONDARY_STORE_PURCHASE();
	}
}
