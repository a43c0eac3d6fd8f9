using System.Collections.Generic;

public class SolarSystemConf
{
	/// <summary>
	/// The system's missions, as MissionParameters.
	/// </summary>
	public List<object> Missions = new List<object>();
}
