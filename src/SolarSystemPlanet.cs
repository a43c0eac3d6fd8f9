/*
 * One planet's data: position, size, gravity and reach, and counts of gas tanks, ducks and coins.
 */
using UnityEngine;

public struct SolarSystemPlanet
{
	public string	name;
	public string	displayName;
	public string	type;
	public Vector2	pos;
	public float	size;
	public float	gravity;
	public float 	gReach;
	public int		gasTanks;
	public Vector2	gasTanksMinMaxDist;
	public int		ducks;
	public int		coins;
}
