/// <summary>
/// The in-game shop's consumable items, in the order of their IGS_ITEM_* frames and texts.
/// </summary>
public enum ConsumableItemId
{
	UNDEFINED,
	BOOST_BAT1,
	BOOST_BAT2,
	BOOST_ROCKET1,
	BOOST_ROCKET2,
	BOOST_COIN_VALUE1,
	BOOST_COIN_VALUE2,
	BIG_FUEL_ORBS,
	INFLATED_DUCK,
	COIN_MAGNET,
	BLACK_HOLE
}
