// Stand-in for the Unity engine's MonoBehaviour: a script that the engine (here the host) starts
// and updates each frame.
namespace UnityEngine
{
	public class MonoBehaviour : Component
	{
	}
}
