/*
 * Keeps the settings and counters in static fields. load() copies them from PlayerPrefs, other
 * code changes the fields, and save() writes every field back, so a change reaches PlayerPrefs
 * only once save() runs. Missions raises stat_starCount when a best score rises, and
 * ParentalLockManager flips ParentalLock; both then call save().
 */
using UnityEngine;

/// <summary>
/// The player's settings, coins and counters, kept in PlayerPrefs.
/// </summary>
public static class Options
{
	public static bool pref_soundsOn = true;
	public static bool pref_musicOn = true;
	public static bool ParentalLock = false;
	public static int s_coins = 0;
	public static int tracking_shop_boughtBoostCount = 0;
	public static int tracking_shop_boughtBlackHoleCount = 0;
	public static int stat_powerLevel = 0;
	public static int stat_starCount = 0;

	public static void load()
	{
		// The sound and music keys store "off". A key never written reads 0 through GetInt's
		// default, so both start on, while the lock's key stores "on" and so starts off.
		pref_soundsOn = PlayerPrefs.GetInt("pref_soundsOff") == 0;
		pref_musicOn = PlayerPrefs.GetInt("pref_musicOff") == 0;
		ParentalLock = PlayerPrefs.GetInt("ParentalLock") == 1;
		s_coins = PlayerPrefs.GetInt("coins");
		tracking_shop_boughtBoostCount = PlayerPrefs.GetInt("tracking_shop_boughtBoostCount");
		tracking_shop_boughtBlackHoleCount = PlayerPrefs.GetInt("tracking_shop_boughtBlackHoleCount");
		stat_powerLevel = PlayerPrefs.GetInt("stat_powerLevel");
		stat_starCount = PlayerPrefs.GetInt("stat_starCount");
	}

	public static void save()
	{
		PlayerPrefs.SetInt("pref_soundsOff", pref_soundsOn ? 0 : 1);
		PlayerPrefs.SetInt("pref_musicOff", pref_musicOn ? 0 : 1);
		PlayerPrefs.SetInt("ParentalLock", ParentalLock ? 1 : 0);
		PlayerPrefs.SetInt("coins", s_coins);
		PlayerPrefs.SetInt("tracking_shop_boughtBoostCount", tracking_shop_boughtBoostCount);
		PlayerPrefs.SetInt("tracking_shop_boughtBlackHoleCount", tracking_shop_boughtBlackHoleCount);
		PlayerPrefs.SetInt("stat_powerLevel", stat_powerLevel);
		PlayerPrefs.SetInt("stat_starCount", stat_starCount);
	}

	/// <summary>
	/// Changes only the in-memory count; the coins reach PlayerPrefs at the next save().
	/// </summary>
	public static void AddCoins(int coins, bool a, bool b)
	{
		s_coins += coins;
	}
}
