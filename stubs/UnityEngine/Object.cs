// Stand-in for the Unity engine's Object: the base of every loaded asset.
namespace UnityEngine
{
	public class Object
	{
		public string name;
	}
}
