// Stand-in for the Unity engine's Screen: the device's screen size in pixels, set by the host.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}
}
