using System;
using System.Net.NetworkInformation;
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
				return (T)(object)networkType();
			if (m_className == "com.valdemex.NetworkState" && methodName == "getAppVersion")
				return (T)(object)typeof(AndroidJavaClass).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
			throw new InvalidOperationException("No static method " + m_className + "." + methodName);
		}

		/// <summary>
		/// The kind of this machine's first connected network interface: WIFI, ETHERNET, MOBILE, or
		/// NONE when no interface but the loopback is up.
		/// </summary>
		private static string networkType()
		{
			NetworkInterface nic = Application.connectedInterface();
			if (nic == null)
				return "NONE";
			if (nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
				return "WIFI";
			return nic.NetworkInterfaceType.ToString().Contains("Ethernet") ? "ETHERNET" : "MOBILE";
		}
	}
}
