using System.Collections.Generic;

/// <summary>
/// The consumable items active in the current try.
/// </summary>
public class ItemManager
{
	private static ItemManager s_instance;

	public static ItemManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new ItemManager();
			}
			return s_instance;
		}
	}

	public List<ConsumableItemId> m_activeItems = new List<ConsumableItemId>();

	/// <summary>
	/// Buys the item for the current try when the coins cover its prize: pays it and makes it active.
	/// Tells whether it was bought.
	/// </summary>
	public bool Activate(ConsumableItemId id)
	{
		int prize = GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(id).Prize;
		if (Options.s_coins < prize)
		{
			return false;
		}
		Options.AddCoins(-prize, false, false);
		Options.save();
		m_activeItems.Add(id);
		return true;
	}

	/// <summary>
	/// No item active, as a new try starts.
	/// </summary>
	public void reset()
	{
		m_activeItems.Clear();
	}
}
