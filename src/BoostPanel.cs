using System.Collections.Generic;

/// <summary>
/// The in-game shop panel of consumable items, opened from a boost slot of GameState.
/// </summary>
public class BoostPanel
{
	public bool IsShown;
	public Dictionary<ConsumableItemId, MenuButton> MenuButtons = new Dictionary<ConsumableItemId, MenuButton>();
	public MenuButton BuyButton;
	public ConsumableItemId m_selectedItem = ConsumableItemId.UNDEFINED;

	public void SelectItem(ConsumableItemId id)
	{
		m_selectedItem = id;
	}

	/// <summary>
	/// Opens the panel over the game.
	/// </summary>
	public void show()
	{
		IsShown = true;
	}

	public void hide()
	{
		IsShown = false;
	}

	/// <summary>
	/// Runs each frame of GameState while the panel is shown.
	/// </summary>
	public void update()
	{
	}
}
