/// <summary>
/// One consumable item's id and the prize shown for it and paid.
/// </summary>
public class ConsumableItemConf
{
	public ConsumableItemId Id;
	public int Prize;
}
