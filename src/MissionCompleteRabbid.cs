using UnityEngine;

/// <summary>
/// The character cheering on the summary of a won mission. Its 3D model is missing art: it only
/// keeps where it stands, its star count and whether its animation plays.
/// </summary>
public class MissionCompleteRabbid
{
	public Vector3 m_position;
	public int m_stars;
	public bool m_isPlaying;

	public MissionCompleteRabbid(Vector3 pos, int stars)
	{
		m_position = pos;
		m_stars = stars;
	}

	public void playAnimation()
	{
		m_isPlaying = true;
	}

	public void destroy()
	{
		m_isPlaying = false;
	}
}
