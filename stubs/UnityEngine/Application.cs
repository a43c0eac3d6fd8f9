using System.Net.NetworkInformation;

// Stand-in for the Unity engine's Application. Quit asks the host to end its loop; reachability
// is read from this machine's network interfaces.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isQuitting;

		public static bool isEditor { get { return false; } }

		public static NetworkReachability internetReachability
		{
			get
			{
				NetworkInterface nic = connectedInterface();
				if (nic == null)
					return NetworkReachability.NotReachable;
				return nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.ReachableViaCarrierDataNetwork;
			}
		}

		/// <summary>
		/// This machine's first network interface that is up, the loopback aside; null when none.
		/// </summary>
		internal static NetworkInterface connectedInterface()
		{
			foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
					return nic;
			}
			return null;
		}

		public static void Quit() { isQuitting = true; }
	}
}
