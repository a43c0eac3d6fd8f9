/*
 * Plain record of a placed locator: position, size, optional polyline points, angle, power, random
 * value and linked missions.
 */
using UnityEngine;
using System.Collections.Generic;

public struct SLocator
{
	public string			name;
	public string			type;
	public string			missionName;
	public int				count;
	public Vector2 			pos;
	public Vector2			size;
	public Vector2[]		polylinePoints;
	public float			angle;
	public float			power;
	public float			random;
	
	public List<int>		m_missionIds;
}
