using System.Collections.Generic;

/// <summary>
/// The game scene's state while the mission is played.
/// </summary>
public class GameState : State
{
	public BoostPanel m_boostPanel;
	public List<MenuButton> BoostSlotButtons = new List<MenuButton>();
	public ConsumableItemId[] SelectedBoosts = new ConsumableItemId[3];
	public MenuButton m_pauseButton;
	public MenuButton m_launchButton;
	public MenuButton m_shopButton;
	public MenuButton m_resetButton;
	public CoinCounter m_coinCounter;

	public void SetActiveBoost(ConsumableItemId id)
	{
	}

	public int GetEarnedCoins(int stars, int newStars)
	{
		return 0;
	}
}
