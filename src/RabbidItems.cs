using UnityEngine;

/// <summary>
/// The levels of the flyer's gear, kept in PlayerPrefs: the bat that launches it and the rocket
/// (jetpack) that pushes it. Levels start at 0.
/// </summary>
public static class RabbidItems
{
	/// <summary>
	/// Ten bats, levels 0 to 9.
	/// </summary>
	public const int MAX_BAT_LEVEL = 9;

	public static int getBatItemLevel(bool b)
	{
		return PlayerPrefs.GetInt("batLevel");
	}

	public static int getRocketItemLevel(bool b)
	{
		return PlayerPrefs.GetInt("rocketLevel");
	}

	/// <summary>
	/// Coins the bat's next level costs.
	/// </summary>
	public static int getNextBatPrize()
	{
		return 200 * (getBatItemLevel(false) + 1);
	}

	/// <summary>
	/// Raises the bat one level, up to MAX_BAT_LEVEL. False when it is already there.
	/// </summary>
	public static bool upgradeBat()
	{
		int level = getBatItemLevel(false);
		if (level >= MAX_BAT_LEVEL)
		{
			return false;
		}
		PlayerPrefs.SetInt("batLevel", level + 1);
		return true;
	}
}
