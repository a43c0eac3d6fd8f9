using System.Collections.Generic;
using UnityEngine;

// Stand-in for the 2D renderer's touch layer: each frame it takes the engine's touches and turns
// their pixel positions into scene points, with the origin at the centre of the screen.
public static class FTouchManager
{
	public static List<Touch> s_touches = new List<Touch>();

	public static void update()
	{
		s_touches.Clear();
		foreach (Touch touch in Input.touches)
		{
			Touch sceneTouch = touch;
			sceneTouch.position = new Vector2(touch.position.x - Screen.width / 2f, touch.position.y - Screen.height / 2f);
			s_touches.Add(sceneTouch);
		}
	}

	public static int getFirstTouchId(TouchPhase phase)
	{
		foreach (Touch touch in s_touches)
		{
			if (touch.phase == phase)
				return touch.fingerId;
		}
		return -1;
	}

	public static void flushTouches()
	{
		s_touches.Clear();
	}
}
