// Stand-in for the flight: the level, its physics and the flying character are not in this code.
// It holds what the game's code reads of the flight, and its outcome, which the host sets from
// typed input.
public class FlyingRabbid
{
	public bool m_hasBeenLaunched = false;
	public float m_fuel = 100f;
	public bool HasJetpack = false;
	public int EmptiedFuelTimes = 0;
}
