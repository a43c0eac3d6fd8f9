/// <summary>
/// What a mission asks; each type's description text is StringID "MD_" + its name (USE_BOOST's is
/// MD_USE_BOOST_FOR), with its singular form for a value of 1 where there is one.
/// </summary>
public enum MissionType
{
	FLY,
	COLLECT_COINS,
	COLLECT_FUEL_ORBS,
	TOUCH_PLANETS,
	TIMED_FLY,
	EMPTY_FUEL_GAUGES,
	HIT_DUCKS,
	USE_BOOST
}
