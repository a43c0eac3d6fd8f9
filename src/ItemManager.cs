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
	/// Buys the item for the current try: pays its prize and makes it active.
	/// </summary>
	public void Activate(ConsumableItemId id)
	{
		Options.AddCoins(-GameDataBank.Instance.ConsumableItemsConfiguration.GetConsumableItemConf(id).Prize, false, false);
		Options.save();
		m_activeItems.Add(id);
	}

	/// <summary>
	/// No item active, as a new try starts.
	/// </summary>
	public void reset()
	{
		m_activeItems.Clear();
	}
}
