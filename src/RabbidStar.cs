/*
 * Every star adds itself to a static list that updateStars walks each frame. For each armed star
 * it subtracts the frame time from the delay. When the delay crosses below zero, it switches the
 * sprite to the ON frame and tells SummaryState. A delay of -1 means not armed, and destroy takes
 * the star off the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One of the summary's three stars. It lights `delay` seconds after requestForOn, then tells the
/// summary its number.
/// </summary>
public class RabbidStar
{
	private static List<RabbidStar> s_stars = new List<RabbidStar>();

	private int m_number;
	private int m_spriteId;
	private float m_delay = -1f;

	public RabbidStar(int number, Vector2 pos)
	{
		m_number = number;
		m_spriteId = Main.m_gameScene.m_uiSpriteEngine.addSprite(pos, FrameData.get(SpriteFrame.MENU1_MISSION_COMPLETE_RABBID_STAR_OFF));
		s_stars.Add(this);
	}

	public void requestForOn(float delay)
	{
		m_delay = delay;
	}

	public static void updateStars(float deltaTime)
	{
		// Walks a copy, so the list may change during the callbacks without breaking the loop.
		foreach (RabbidStar star in s_stars.ToArray())
		{
			if (star.m_delay >= 0f)
			{
				star.m_delay -= deltaTime;
				// Fires once: the delay is now negative, so the check above skips the star on
				// later frames. For example, 0.5 with 0.3-second frames goes to 0.2, then -0.1,
				// and lights on the second frame.
				if (star.m_delay < 0f)
				{
					Main.m_gameScene.m_uiSpriteEngine.m_sprites[star.m_spriteId].frame = FrameData.get(SpriteFrame.MENU1_MISSION_COMPLETE_RABBID_STAR_ON);
					((SummaryState)Main.m_gameScene.state_summary).OnRabbidStarHighlighted(star.m_number);
				}
			}
		}
	}

	public void destroy()
	{
		Main.m_gameScene.m_uiSpriteEngine.removeSprite(m_spriteId);
		s_stars.Remove(this);
	}
}
