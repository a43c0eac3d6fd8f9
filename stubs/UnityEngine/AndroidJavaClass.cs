using System;
using System.Reflection;

// Stand-in for the Unity engine's AndroidJavaClass: the device's Java side. Its two classes answer
// from this machine: UnityPlayer gives the current activity, and the network state class gives
// the network type and the app's version.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		private string m_className;

		public AndroidJavaClass(string className)
		{
			m_className = className;
		}

		public T GetStatic<T>(string fieldName)
		{
			if (m_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject();
			throw new InvalidOperationException("No static field " + m_className + "." + fieldName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (m_className == "com.valdemex.NetworkState" && methodName == "checknetworkStatus")
			{
				NetworkReachability reachability = Application.internetReachability;
				return (T)(object)(reachability == NetworkReachability.ReachableViaLocalAreaNetwork ? "WIFI" : reachability == NetworkReachability.ReachableViaCarrierDataNetwork ? "MOBILE" : "NONE");
			}
			if (m_className == "com.valdemex.NetworkState" && methodName == "getAppVersion")
				return (T)(object)typeof(AndroidJavaClass).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
			throw new InvalidOperationException("No static method " + m_className + "." + methodName);
		}
	}
}
