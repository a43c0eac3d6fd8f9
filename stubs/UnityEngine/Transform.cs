// Stand-in for the Unity engine's Transform: a position in the scene.
namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 position { get; set; }
	}
}
