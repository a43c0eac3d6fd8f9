// Stand-in for the Unity engine's Camera: renders nothing.
namespace UnityEngine
{
	public class Camera : Component
	{
	}
}
