using System;
using UnityEngine;

/// <summary>
/// The game's data, read from the GameData resource. Its lines: "system TYPE[:value] ..." gives
/// one solar system and the type of each of its missions, "refill N ..." the refill-fuel prizes,
/// "stars N N N" the reward coins of each star, "item ID N" the prize of a consumable item.
/// </summary>
public class GameDataBank
{
	private static GameDataBank s_instance;

	public static GameDataBank Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new GameDataBank();
			}
			return s_instance;
		}
	}

	public MissionsConfiguration MissionsConfiguration = new MissionsConfiguration();
	public PrizesConfiguration PrizesConfiguration = new PrizesConfiguration();
	public ConsumableItemsConfiguration ConsumableItemsConfiguration = new ConsumableItemsConfiguration();

	private GameDataBank()
	{
		foreach (string line in ((TextAsset)Resources.Load("GameData")).text.Split('\n'))
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			if (words[0] == "system")
			{
				SolarSystemConf system = new SolarSystemConf();
				for (int i = 1; i < words.Length; i++)
				{
					string[] parts = words[i].Split(':');
					MissionParameters mission = new MissionParameters();
					mission.MissionType = (MissionType)Enum.Parse(typeof(MissionType), parts[0]);
					mission.Value = parts.Length > 1 ? int.Parse(parts[1]) : 0;
					system.Missions.Add(mission);
				}
				MissionsConfiguration.SolarSystems.Add(system);
			}
			else if (words[0] == "refill")
			{
				PrizesConfiguration.RefillFuelPrizes = Array.ConvertAll(words[1..], int.Parse);
			}
			else if (words[0] == "stars")
			{
				PrizesConfiguration.MissionStarPrizes = Array.ConvertAll(words[1..], int.Parse);
			}
			else if (words[0] == "item")
			{
				ConsumableItemConf item = new ConsumableItemConf();
				item.Id = (ConsumableItemId)Enum.Parse(typeof(ConsumableItemId), words[1]);
				item.Prize = int.Parse(words[2]);
				ConsumableItemsConfiguration.Items[item.Id] = item;
			}
		}
	}
}
