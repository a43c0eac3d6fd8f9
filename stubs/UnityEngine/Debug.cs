// Stand-in for the Unity engine's Debug: the log is standard error.
namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { System.Console.Error.WriteLine(message); }

		public static void LogError(object message) { System.Console.Error.WriteLine("ERROR " + message); }
	}
}
