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

	public void Activate(ConsumableItemId id)
	{
		m_activeItems.Add(id);
	}
}
