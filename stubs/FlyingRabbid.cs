// Stand-in for the flight: the level, its physics and the flying character are not in this code.
// It holds what the game's code reads of the flight, and its outcome, which the host sets from
// typed input: a landing wins with its stars and collects 10 coins a star, a failure collects
// nothing; fuel that rises other than by a refill counts as a gas tank collected.
public class FlyingRabbid
{
	public const float FULL_TANK = 100f;
	public const int COINS_PER_STAR = 10;

	public bool m_hasBeenLaunched = false;
	public float m_fuel = FULL_TANK;
	public bool HasJetpack = false;
	public int EmptiedFuelTimes = 0;

	/// <summary>
	/// While paused the flight stands still: it does not end.
	/// </summary>
	public bool m_isPaused = false;
	public bool m_hasLanded = false;
	public bool m_hasFailed = false;
	public int m_stars = 0;
	public int m_collectedCoins = 0;
	public int m_collectedGasTanks = 0;

	public bool HasEnded
	{
		get { return m_hasLanded || m_hasFailed; }
	}

	/// <summary>
	/// Back on the launch pad with a full tank, as a new try starts.
	/// </summary>
	public void reset()
	{
		m_hasBeenLaunched = false;
		m_fuel = FULL_TANK;
		HasJetpack = false;
		EmptiedFuelTimes = 0;
		m_isPaused = false;
		m_hasLanded = false;
		m_hasFailed = false;
		m_stars = 0;
		m_collectedCoins = 0;
		m_collectedGasTanks = 0;
	}

	public void launch()
	{
		m_hasBeenLaunched = true;
	}

	/// <summary>
	/// The fuel left, as the flight burns or picks it up; 0 empties the tank. False when the
	/// flight is not under way.
	/// </summary>
	public bool setFuel(float fuel)
	{
		if (!m_hasBeenLaunched || HasEnded)
		{
			return false;
		}
		if (fuel > m_fuel)
		{
			m_collectedGasTanks++;
		}
		if (fuel <= 0f && m_fuel > 0f)
		{
			EmptiedFuelTimes++;
		}
		m_fuel = System.Math.Max(0f, System.Math.Min(fuel, FULL_TANK));
		return true;
	}

	/// <summary>
	/// The flight picks up a jetpack. False when the flight is not under way.
	/// </summary>
	public bool pickJetpack()
	{
		if (!m_hasBeenLaunched || HasEnded)
		{
			return false;
		}
		HasJetpack = true;
		return true;
	}

	public void refill()
	{
		m_fuel = FULL_TANK;
	}

	/// <summary>
	/// The flight ends won with 1 to 3 stars. False when the flight is not under way.
	/// </summary>
	public bool land(int stars)
	{
		if (!m_hasBeenLaunched || HasEnded)
		{
			return false;
		}
		m_hasLanded = true;
		m_stars = System.Math.Max(1, System.Math.Min(stars, 3));
		m_collectedCoins = m_stars * COINS_PER_STAR;
		return true;
	}

	/// <summary>
	/// The flight ends lost. False when the flight is not under way.
	/// </summary>
	public bool fail()
	{
		if (!m_hasBeenLaunched || HasEnded)
		{
			return false;
		}
		m_hasFailed = true;
		return true;
	}
}
