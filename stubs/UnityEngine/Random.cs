// Stand-in for the Unity engine's Random.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_random = new System.Random();

		/// <summary>
		/// An int from min, included, to max, excluded.
		/// </summary>
		public static int Range(int min, int max) { return s_random.Next(min, max); }
	}
}
