// Stand-in for the Unity engine's Mathf.
namespace UnityEngine
{
	public static class Mathf
	{
		public static int Min(int a, int b) { return System.Math.Min(a, b); }
		public static float Lerp(float a, float b, float t) { t = System.Math.Clamp(t, 0f, 1f); return a + (b - a) * t; }
		public static float Sin(float f) { return (float)System.Math.Sin(f); }
	}
}
