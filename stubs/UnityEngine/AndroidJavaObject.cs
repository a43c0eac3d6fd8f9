using System;

// Stand-in for the Unity engine's AndroidJavaObject: a Java object on the device.
namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public void Dispose()
		{
		}
	}
}
