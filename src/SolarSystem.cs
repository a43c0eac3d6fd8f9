/*
 * Solar system data: planet and locator arrays with separate count fields, start planet, name and
 * needed stars.
 */
using UnityEngine;

public struct SolarSystem
{
	public int					startPlanet;
	public Vector2				size;
	public SolarSystemPlanet[]	planet;
	public int					planetCount;
	public SLocator[]			locators;
	public int					locatorCount;
	public string 				name;
	public int 					neededStarCount;
	public int 					missionCount;
}
