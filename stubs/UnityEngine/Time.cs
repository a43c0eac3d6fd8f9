// Stand-in for the Unity engine's Time: the host advances it by one frame at a time.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 1f / 30f;
		public static float time;
		public static float realtimeSinceStartup { get { return time; } }

		public static void advance()
		{
			time += deltaTime;
		}
	}
}
