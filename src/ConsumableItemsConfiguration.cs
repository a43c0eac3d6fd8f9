/*
 * Item settings by id; looking up an id without an entry throws KeyNotFoundException.
 */
using System.Collections.Generic;

public class ConsumableItemsConfiguration
{
	public Dictionary<ConsumableItemId, ConsumableItemConf> Items = new Dictionary<ConsumableItemId, ConsumableItemConf>();

	public ConsumableItemConf GetConsumableItemConf(ConsumableItemId id)
	{
		return Items[id];
	}
}
