using System.Collections.Generic;

// Stand-in for the Unity engine's Input. The host feeds each frame's touches, keys and pad axes,
// and the names of the connected joysticks.
namespace UnityEngine
{
	public static class Input
	{
		public static List<Touch> touches = new List<Touch>();
		public static HashSet<string> keysDown = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static string[] joystickNames = new string[0];

		public static bool anyKeyDown { get { return keysDown.Count > 0; } }

		public static bool GetKeyDown(string name) { return keysDown.Contains(name); }

		public static float GetAxisRaw(string name)
		{
			float value;
			return axes.TryGetValue(name, out value) ? value : 0f;
		}

		public static string[] GetJoystickNames() { return joystickNames; }

		public static void ResetInputAxes()
		{
			keysDown.Clear();
			axes.Clear();
		}
	}
}
