using UnityEngine;

/// <summary>
/// The animated character of the title screen. Its 3D model is missing art: it only keeps where
/// it stands and whether its animation plays.
/// </summary>
public class TitleScreenRabbid
{
	public Vector3 m_position;
	public bool m_isPlaying;

	public TitleScreenRabbid(Vector3 pos)
	{
		m_position = pos;
	}

	public void playAnimation()
	{
		m_isPlaying = true;
	}

	public void update()
	{
	}

	public void destroy()
	{
		m_isPlaying = false;
	}
}
