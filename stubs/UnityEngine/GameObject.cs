// Stand-in for the Unity engine's GameObject: only whether it is active.
namespace UnityEngine
{
	public class GameObject : Object
	{
		public bool active { get; set; }
	}
}
