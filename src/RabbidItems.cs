using UnityEngine;

/// <summary>
/// The levels of the flyer's gear, kept in PlayerPrefs: the bat that launches it and the rocket
/// (jetpack) that pushes it.
/// </summary>
public static class RabbidItems
{
	public static int getBatItemLevel(bool b)
	{
		return PlayerPrefs.GetInt("batLevel");
	}

	public static int getRocketItemLevel(bool b)
	{
		return PlayerPrefs.GetInt("rocketLevel");
	}

	public static int getNextBatPrize()
	{
		return 200 * (getBatItemLevel(false) + 1);
	}
}
