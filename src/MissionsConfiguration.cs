/*
 * Solar systems in order; Missions indexes them by selected system, then by mission number.
 */
using System.Collections.Generic;

public class MissionsConfiguration
{
	public List<SolarSystemConf> SolarSystems = new List<SolarSystemConf>();
}
