/// <summary>
/// What a mission asks; each type's description text is StringID "MD_" + its name.
/// </summary>
public enum MissionType
{
	FLY,
	COLLECT_COINS,
	COLLECT_FUEL_ORBS,
	TOUCH_PLANETS,
	LAND_TO,
	EMPTY_FUEL_GAUGES,
	HIT_DUCKS,
	USE_BOOST
}
