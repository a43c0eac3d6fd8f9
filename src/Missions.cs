using UnityEngine;

/// <summary>
/// Mission progress, kept in PlayerPrefs under the mission's id: best stars, unlocks and replay
/// counts.
/// </summary>
public static class Missions
{
	/// <summary>
	/// Stars earned by the last finished try of the selected mission.
	/// </summary>
	public static int RealWonStars = 0;

	/// <summary>
	/// Stars the summary shows for it: the earned ones, or three once they were bought.
	/// </summary>
	private static int s_wonStarsCount = 0;

	public static string getMissionIdString(int solarSystem, int mission)
	{
		return "Mission_" + solarSystem + "_" + mission;
	}

	public static int getWonStarsCount()
	{
		return s_wonStarsCount;
	}

	public static MissionParameters GetCurrentMissionParameters()
	{
		return (MissionParameters)GameDataBank.Instance.MissionsConfiguration.SolarSystems[Main.selectedSolarSystem].Missions[Main.selectedMission];
	}

	public static int GetWonStars(int solarSystem, int mission)
	{
		return PlayerPrefs.GetInt(getMissionIdString(solarSystem, mission) + "_stars");
	}

	/// <summary>
	/// Records a finished try of the selected mission: a win with stars, or a failure with none.
	/// </summary>
	public static void setWonStars(int stars)
	{
		RealWonStars = stars;
		s_wonStarsCount = stars;
		string id = getMissionIdString(Main.selectedSolarSystem, Main.selectedMission);
		raiseWonStars(Main.selectedSolarSystem, Main.selectedMission, stars);
		for (int i = stars + 1; stars > 0 && i <= 3; i++)
		{
			PlayerPrefs.SetInt(id + "_replay" + i, getReplayCount(Main.selectedSolarSystem, Main.selectedMission, i) + 1);
		}
	}

	/// <summary>
	/// Three stars for the mission, as a purchase gives them.
	/// </summary>
	public static void setThreeStars(int solarSystem, int mission)
	{
		s_wonStarsCount = 3;
		raiseWonStars(solarSystem, mission, 3);
		Options.save();
	}

	/// <summary>
	/// Makes stars the mission's best, when it beats the best so far, and counts the stars gained.
	/// </summary>
	private static void raiseWonStars(int solarSystem, int mission, int stars)
	{
		int best = GetWonStars(solarSystem, mission);
		if (stars > best)
		{
			Options.stat_starCount += stars - best;
			PlayerPrefs.SetInt(getMissionIdString(solarSystem, mission) + "_stars", stars);
		}
	}

	/// <summary>
	/// How many wins of the mission earned fewer than the given stars.
	/// </summary>
	public static int getReplayCount(int solarSystem, int mission, int stars)
	{
		return PlayerPrefs.GetInt(getMissionIdString(solarSystem, mission) + "_replay" + stars);
	}

	/// <summary>
	/// The mission after this one: the next of the same system, or the first of the next system.
	/// </summary>
	private static string getNextMissionIdString(int solarSystem, int mission)
	{
		if (mission + 1 < GameDataBank.Instance.MissionsConfiguration.SolarSystems[solarSystem].Missions.Count)
		{
			return getMissionIdString(solarSystem, mission + 1);
		}
		return getMissionIdString(solarSystem + 1, 0);
	}

	public static void UnlockNextMission(int solarSystem, int mission)
	{
		PlayerPrefs.SetInt(getNextMissionIdString(solarSystem, mission) + "_unlocked", 1);
	}

	public static bool HasNextMissionUnlocked(int solarSystem, int mission)
	{
		return PlayerPrefs.GetInt(getNextMissionIdString(solarSystem, mission) + "_unlocked") == 1;
	}
}
